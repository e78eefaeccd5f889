// Stand-in for the car controller asset's settings (RCC_Settings): only the steering choices that
// the menu sets; there is no car controller here to read them.
public class RCC_Settings
{
    public static RCC_Settings Instance { get; } = new RCC_Settings();
    public bool useAccelerometerForSteering;
    public bool useSteeringWheelForSteering;
}
