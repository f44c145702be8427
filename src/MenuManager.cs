/*
 * Keeps a private static reference to the live instance and clears it when that instance is
 * destroyed.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    private static MenuManager menuManager;

    protected void Awake()
    {
        menuManager = this;
    }

    protected void OnDestroy()
    {
        if (menuManager != null)
        {
            menuManager = null;
        }
    }
}
