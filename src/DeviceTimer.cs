using System;
using Xamarin.Forms;

namespace XFappPrueba
{
	/// <summary>
	/// A timer on Device.StartTimer that can be stopped: after Stop the callback never runs again,
	/// even where a tick was already due.
	/// </summary>
	public class DeviceTimer
	{
		bool parado;

		public DeviceTimer(Action callback, TimeSpan interval, bool repeat, bool start)
		{
			if (!start) return;
			Device.StartTimer(interval, () =>
			{
				if (parado) return false;
				callback();
				return repeat && !parado;
			});
		}

		public void Stop()
		{
			parado = true;
		}
	}
}
