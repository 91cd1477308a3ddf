/*
 * Base class for each ad network component. It keeps two parallel lists: l_AdTypes names the ad
 * types a network offers, and l_AdStats holds the status of each type at the same index. A
 * subclass fills l_AdTypes, calls PrepareStatuses to start every status as Asleep, and moves the
 * statuses with SetAdStatus as loads start and finish. ADCP reads them through IsDoneLoading and
 * the Has methods. By default, the virtual load and show methods do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CYRETIX {
	public class Ad_Base : MonoBehaviour {
		protected List<AdType> l_AdTypes;
		protected List<AdStatus> l_AdStats;
		protected bool b_BannerShown;
		protected bool b_ReadyToLoad;
		
		/// <summary>
		/// Must run after l_AdTypes is filled, because the statuses are matched to the types by
		/// position.
		/// </summary>
		protected void PrepareStatuses() {
			l_AdStats = new List<AdStatus>();
			for(int _i=0; _i<l_AdTypes.Count; _i ++) {
				l_AdStats.Add(AdStatus.Asleep);
			}
		}
		
		public virtual void Load() {}
		public virtual void LoadSquare() {}
		public virtual void LoadInterstitial() {}
		public virtual void TogglePosition(AdPosition _pos) {}
		public virtual Texture2D GetBannerTexture() {return null;}
		public virtual string GetBannerURL() {return null;}
		public virtual Texture2D GetSquareTexture() {return null;}
		public virtual string GetSquareURL() {return null;}
		public virtual void ToggleBanner(bool _b) {}
		public virtual void ShowInterstitial() {}
		public virtual void ShowSquare() {}
		
		protected int GetAdTypeIndex(AdType _type) {
			for(int _i=0; _i<l_AdTypes.Count; _i ++) {
				if(l_AdTypes[_i] == _type) {
					return _i;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// The type must be in l_AdTypes, since a type that is not listed yields index -1.
		/// </summary>
		protected void SetAdStatus(AdType _type, AdStatus _stat) {
			int _index = GetAdTypeIndex(_type);
			l_AdStats[_index] = _stat;
		}
		
		public bool IsReadyToLoad() {
			return b_ReadyToLoad;
		}
		
		public bool IsDoneLoading() {
			// Asleep, Loaded and Tried all count as done, and only Loading holds it back; a
			// network with Banner Loaded and Interstitial Loading returns false.
			return !l_AdStats.Contains(AdStatus.Loading);
		}
		
		/// <summary>
		/// With loaded false, it only asks whether the network offers the type; with true, it also
		/// needs the status Loaded, so Tried or Asleep gives false.
		/// </summary>
		public bool HasBanner(bool loaded=true) {
			if(l_AdTypes.Contains(AdType.Banner)) {
				int _index = GetAdTypeIndex(AdType.Banner);
				if(loaded) {
					return l_AdStats[_index] == AdStatus.Loaded;
				}
				else {
					return true;
				}
			}
			return false;
		}
		
		public bool HasInterstitial(bool loaded=true) {
			if(l_AdTypes.Contains(AdType.Interstitial)) {
				int _index = GetAdTypeIndex(AdType.Interstitial);
				if(loaded) {
					return l_AdStats[_index] == AdStatus.Loaded;
				}
				else {
					return true;
				}
			}
			return false;
		}
		
		public bool HasSquare(bool loaded=true) {
			if(l_AdTypes.Contains(AdType.Square)) {
				int _index = GetAdTypeIndex(AdType.Square);
				if(loaded) {
					return l_AdStats[_index] == AdStatus.Loaded;
				}
				else {
					return true;
				}
			}
			return false;
		}
	}
}
