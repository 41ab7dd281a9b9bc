// Stand-ins for two third-party car assets that the scene uses: the RCC camera, which follows its
// playerCar, and the ambulance's police lights, which a player sees go on and off.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
}

public class PoliceLights : MonoBehaviour
{
    bool on;

    public bool activeLight
    {
        get => on;
        set
        {
            on = value;
            PlayerLoop.Log(gameObject.name + (value ? " lights on" : " lights off"));
        }
    }
}
