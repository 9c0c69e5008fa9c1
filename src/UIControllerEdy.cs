using UnityEngine;

/// <summary>
/// Driving controls of the car that CarMain selected. A held brake keeps that car stopped.
/// </summary>
public class UIControllerEdy : MonoBehaviour
{
    public bool brake;
    CarMain Car_Main;

    void Awake()
    {
        Car_Main = GetComponent<CarMain>();
    }

    void Update()
    {
        if (brake && Car_Main.SelectedCar)
        {
            Car_Main.SelectedCar.rigidbody.velocity = Vector3.zero;
        }
    }

    public void isBrake(bool hold)
    {
        brake = hold;
    }

    // Lets go of every control.
    public void Idle()
    {
        brake = false;
    }
}
