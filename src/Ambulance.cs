using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's vehicle. It holds its HealthBar image, which the health offer fills again.
/// </summary>
public class Ambulance : MonoBehaviour
{
    public Image HealthBar;
}
