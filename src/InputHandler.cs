using UnityEngine;

/// <summary>
/// Touch and gamepad input for the player's craft: the stick's direction and the afterburner stage.
/// </summary>
public class InputHandler : MonoBehaviour
{
    public Vector2 Movement;
    public int ForsageStage;

    public VehShip Vehicle { get; private set; }

    public void SetupVehicle(VehShip vehicle)
    {
        Vehicle = vehicle;
    }

    void Update()
    {
        Movement = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        ForsageStage = Input.GetAxis("Forsage") >= 1f ? 1 : 0;
    }
}
