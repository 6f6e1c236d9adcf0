// Stand-ins for the device links the object type hands to the host's tools. Each is a plain class
// with no members: nothing in the object type calls one, and no device is behind them here.
namespace DRAVEVIO.PCM.DRCON
{
    /// <summary>
    /// Stand-in for the disturbance recorder link.
    /// </summary>
    public class DRCommDispatcherMedrec16 : DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces.IPCMDRDispatcher
    {
    }
}

namespace DRAVEVIO.FI.SignalMonitoringDispatcher
{
    /// <summary>
    /// Stand-in for the signal monitoring link.
    /// </summary>
    public class SignalMonitoringDispatcher : DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces.IPCMSignalMonitoringDispatcher
    {
    }
}

namespace DRAVEVIO.PCM.ParameterDispatcher
{
    /// <summary>
    /// Stand-in for the parameter read and write link.
    /// </summary>
    public class ParameterDispatcher : DRAVEVIO.PCM.PCMInterfaces.Tools.PST.IPCMParameterDispatcher
    {
    }
}

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>
    /// Stand-in for the UI library's button state.
    /// </summary>
    public enum Status
    {
        Default, Hidden
    }
}
