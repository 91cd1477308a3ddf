// Stand-in for the MoreGamers SDK (namespaces MG, MG.Enums, MG.Utils, MG.Events), with only the
// members the game's scripts call. There is no ad server: a banner request is answered at once with
// a blank texture and a click URL, or fails when the device is offline. Not the SDK's code.
using System;
using UnityEngine;

namespace MG {
	public class MoreGamers {
		public static event EventHandler<Events.EventBannerArgs> OnBannerReceived;
		public static event EventHandler OnBannerFailed;

		public void banner(Enums.BannerSize _size) {
			if(Application.internetReachability == NetworkReachability.NotReachable) {
				if(OnBannerFailed != null) {
					OnBannerFailed(this, EventArgs.Empty);
				}
				return;
			}
			var _args = new Events.EventBannerArgs { Image = new Texture2D(300, 250) { name = "MoreGamers " + _size }, ClickURL = "moregamers://banner/" + _size };
			if(OnBannerReceived != null) {
				OnBannerReceived(this, _args);
			}
		}
	}
}

namespace MG.Enums {
	public enum BannerSize { LARGE }
}

namespace MG.Utils {
	public static class Singleton<T> where T : new() {
		public static readonly T Instance = new T();
	}
}

namespace MG.Events {
	public class EventBannerArgs : EventArgs {
		public Texture2D Image;
		public string ClickURL;
	}
}
