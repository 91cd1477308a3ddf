/*
 * Supplies square ads from the MoreGamers service. LoadSquare marks the square Loading and
 * requests a large banner. The received event stores the image and click URL and marks the square
 * Loaded, while a failure marks it Tried. Load only requests the square. Event handlers are
 * attached in Awake and removed in OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MG;
using MG.Enums;
using MG.Utils;
using MG.Events;

namespace CYRETIX {
	public class Ad_MoreGamers : Ad_Base {

		public static string gameID = string.Empty;
		public Texture2D SqTexture;
		public string SqURL = string.Empty;
		private bool b_GettingSquare;

		public void Awake() {
			MoreGamers.OnBannerReceived += OnSquareReceived;
			MoreGamers.OnBannerFailed += OnSquareFail;
			l_AdTypes = new List<AdType>();
			l_AdTypes.Add(AdType.Square);
			PrepareStatuses();
		}

		void OnDestroy() {
			MoreGamers.OnBannerReceived -= OnSquareReceived;
			MoreGamers.OnBannerFailed -= OnSquareFail;
		}

		void Start () {
			// ADCP's Update holds back all loading until this flag is set.
			b_ReadyToLoad = true;
			ADCP.Log("Ad_MoreGamers b_ReadyToLoad");
		}
		
		public override void Load() {
			LoadSquare();
		}
		
		public override void LoadSquare() {
			SetAdStatus(AdType.Square, AdStatus.Loading);
			b_GettingSquare = true;
			Singleton<MoreGamers>.Instance.banner(BannerSize.LARGE);
		}
		
		void OnSquareReceived(object sender, EventBannerArgs args) {
			ADCP.Log ("OnSquareReceived - args.ClickURL: " + args.ClickURL);
			// The last texture and URL received are kept; a later failure marks the square Tried
			// but leaves them set.
			SqTexture = args.Image;
			SqURL = args.ClickURL;
			SetAdStatus(AdType.Square, AdStatus.Loaded);
		}
		
		/// <summary>
		/// A failed request marks the square Tried, so ADCP stops waiting for it.
		/// </summary>
		void OnSquareFail(object sender, EventArgs args) {
			ADCP.Log ("OnSquareFail!");
			SetAdStatus(AdType.Square, AdStatus.Tried);
		}
		
		public override Texture2D GetSquareTexture() {
			return SqTexture;
		}
		
		public override string GetSquareURL() {
			return SqURL;
		}
	}
}
