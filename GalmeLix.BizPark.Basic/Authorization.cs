using System;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// The engine's licence: a trial whose activation date is the timestamp the settings program
	/// writes under HKLM\SOFTWARE\GalmeLix when it starts the service.
	/// </summary>
	public sealed class Authorization
	{
		private static Authorization authorization;

		public LisenceMode lisenceMode = LisenceMode.Evaluation;

		/// <summary>
		/// A missing or unreadable timestamp counts as activated long ago, so the trial has run out.
		/// </summary>
		public DateTime ActiveDate = DateTime.MinValue;

		private Authorization()
		{
			try
			{
				string stamp = new RegeditActor(RegeditKeys.LocalMachine).GetRegVal(@"SOFTWARE\GalmeLix\", "RegsTimestamp", string.Empty);
				if (!string.IsNullOrEmpty(stamp))
					ActiveDate = DateTime.Parse(CryptActor.DESDecrypt(stamp, "<DES_KEY>", "<DES_IV>"));
			}
			catch (Exception e)
			{
				Logger.Write(e);
			}
		}

		public static Authorization BuildAuthorization()
		{
			if (authorization == null)
				authorization = new Authorization();
			return authorization;
		}
	}
}
