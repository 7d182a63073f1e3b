/*
 * Measures elapsed wall-clock seconds from a start time with pause support: Suspend freezes the
 * elapsed value, and Resume moves the start time back by that amount so counting continues where
 * it stopped.
 */
namespace jp.co.Fentatro.CQCommon.Common {
	using System;

	/// <summary>
	/// GameTimer.
	/// </summary>
	[Serializable]
	public class GameTimer {
		/** setter/getter */
		public DateTime time {
			get;
			set;
		}
		
		/** const/dest */
		public GameTimer() {
			ResetTimer();
		}

		/** 刻み開始時間リセット */
		public void ResetTimer() {
			time = DateTime.Now;
			isSuspend = false;
			tmpTotalSeconds = 0;
		}

		private bool isSuspend = false;
		private double tmpTotalSeconds = 0;
		
		public void Suspend() {
			tmpTotalSeconds = GetTotalSeconds();
			isSuspend = true;
		}
		
		public bool IsSuspend() {
			return isSuspend;
		}
		
		public void Resume() {
			if(isSuspend) {
				isSuspend = false;
				time = DateTime.Now;
				// Example: suspended at 10 s, then resumed; time becomes now minus 10 s, so
				// GetTotalSeconds returns about 10 right away.
				time = time.AddSeconds(-tmpTotalSeconds);
				tmpTotalSeconds = 0;
			}
		}
		
		/** 経過秒 */
		public double GetTotalSeconds() {
			if(isSuspend) {
				return tmpTotalSeconds;
			} else {
				double res = (DateTime.Now - time).TotalSeconds;
				return res;
			}
			
		}
	}
}
