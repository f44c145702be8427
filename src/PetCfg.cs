using UnityEngine;

[CreateAssetMenu(fileName = "PetCfg", menuName = "Item/PetCfg", order = 0)]
public class PetCfg : ScriptableObject
{
    public GameObject petPrefab;

    /// <summary>
    /// One pet, one unit to the player's right.
    /// </summary>
    public void PutPet(PlayerControl player)
    {
        Instantiate(petPrefab, player.transform.position + Vector3.right, Quaternion.identity);
    }
}
