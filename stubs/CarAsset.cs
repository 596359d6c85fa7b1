// Stand-ins for the car asset's scripts that the game calls (the RCC car controller, its AI and its
// customization mode) and for the camera's RG_RotateAround. No car physics here.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float brakeInput;
}

// Drives the car while enabled; without car physics it only shows that the AI has the wheel.
public class RCC_AICarController : MonoBehaviour { }

public static class RCC_Customization
{
    // Without car physics, the customization mode changes nothing.
    public static void SetCustomizationMode(RCC_CarControllerV3 car, bool state) { }
}

public class RG_RotateAround : MonoBehaviour
{
    public float rotationSpeed;

    // Turns about the up axis, rotationSpeed degrees a second.
    void Update() { transform.Rotate(0, rotationSpeed * Time.deltaTime, 0); }
}
