/*
 * Connection status with two values: not connected (0) and connected (1).
 */
namespace BrateTo.Main.Common
{
    public enum ConnectionStates
    {
        NotConnected = 0,
        Connected = 1
    }
}
