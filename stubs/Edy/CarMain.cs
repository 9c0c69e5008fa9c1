// Stand-in for CarMain of the vehicle physics package (Edy's) that the driving scene's "MAIN"
// object carries: it only keeps which of its cars the controls drive.
using UnityEngine;

public class CarMain : MonoBehaviour
{
    public GameObject[] Cars;
    public GameObject SelectedCar;

    public void SelectCar(GameObject car)
    {
        SelectedCar = car;
    }
}
