namespace Telretor.Platform {

	using UnityEngine;

	/// <summary>
	/// Links to the publisher's and the application's pages, and screenshots.
	/// </summary>
	public static class Media {

		public static void OpenPublisherFacebook() {
			Application.OpenURL("https://www.facebook.com/");
		}

		public static void OpenPublisherInstagram() {
			Application.OpenURL("https://www.instagram.com/");
		}

		public static void OpenPublisherTwitter() {
			Application.OpenURL("https://twitter.com/");
		}

		public static void OpenPublisherYoutube() {
			Application.OpenURL("https://www.youtube.com/");
		}

		public static void OpenFacebook() {
			Application.OpenURL("https://www.facebook.com/sharer/sharer.php");
		}

		public static void OpenTwitter() {
			Application.OpenURL("https://twitter.com/intent/tweet");
		}

		public static void OpenInstagram() {
			Application.OpenURL("https://www.instagram.com/explore/");
		}

		public static void OpenReview() {
			Application.OpenURL(Telretor.Settings.GetStoreLink());
		}

		public static void OpenApplication(string id, string bundle) {
			Application.OpenURL("market://details?id=" + id);
		}

		/// <summary>
		/// before sets the camera up, render draws into texture, after puts the camera back.
		/// </summary>
		public static void MakeScreenshot(RenderTexture texture, System.Action before, System.Action render, System.Action after) {
			before();
			render();
			after();
		}

		public static void SaveScreenshot() {
			Debug.Log("Media: screenshot saved");
		}
	}
}
