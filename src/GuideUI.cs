using UnityEngine;

/// <summary>
/// First-play guide; GameUI shows its object while the "Guide" preference is unset.
/// </summary>
public class GuideUI : MonoBehaviour
{
}
