using System;
using System.Collections.Generic;
using Photon.Pun;

namespace Managers.GameManagers
{
	/// <summary>
	/// The room's shared timers by name, as the master starts them or a late joiner reads them from the
	/// room properties.
	/// </summary>
	public class TimersInfo
	{
		public Dictionary<ETimerName, TimerInfo> timers = new Dictionary<ETimerName, TimerInfo>();

		/// <summary>
		/// Starts every timer at the given room time, in seconds.
		/// </summary>
		public TimersInfo(double _time)
		{
			foreach (ETimerName name in Enum.GetValues(typeof(ETimerName)))
				timers[name] = new TimerInfo(_time * 1000, 0f, 0f);
		}

		/// <summary>
		/// Takes the timers keyed by name; unknown names are skipped.
		/// </summary>
		public TimersInfo(Dictionary<string, TimerInfo> _infos)
		{
			foreach (KeyValuePair<string, TimerInfo> info in _infos)
				if (Enum.TryParse(info.Key, out ETimerName name))
					timers[name] = info.Value;
		}

		/// <summary>
		/// Every timer started now.
		/// </summary>
		public static TimersInfo Default() => new TimersInfo(PhotonNetwork.Time);
	}
}
