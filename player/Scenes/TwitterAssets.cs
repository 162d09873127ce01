// Twitter pieces shared by the scenes that post: the post and PIN message box prefabs and the TwitterController.
using UnityEngine;
using UnityEngine.UI;

namespace PlayerHost
{
	static class TwitterAssets
	{
		public static void Register(Transform buttonParent)
		{
			Make.Prefab("MessageBox/MessageBox_PostTweet", () =>
			{
				var box = Make.Add<TwitterPostMessageBox>("MessageBox_PostTweet");
				box.inputField = Make.Add<InputField>("TweetText", box.transform);
				return box;
			});
			Make.Prefab("MessageBox/MessageBox_TwitterAuth", () =>
			{
				var box = Make.Add<TwitterAuthMessageBox>("MessageBox_TwitterAuth");
				box.inputField = Make.Add<InputField>("PinText", box.transform);
				return box;
			});
			var helper = Make.Add<TwitterController>("TwitterController").gameObject.AddComponent<TwitterMessageHelper>();
			Make.Button("TwitterDisconnect", buttonParent, helper.LocalClearAuthPrefs);
		}
	}
}
