/*
 * Plain enums naming kinds of ad, stages of an ad's loading and banner positions.
 */
namespace CYRETIX {
	public enum AdType { Banner, Interstitial, Square }
	public enum AdStatus { Asleep, Loading, Loaded, Tried }
	public enum AdPosition { Top, Bottom }
}
