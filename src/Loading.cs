/*
 * Declares a component with no members or behavior.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

}
