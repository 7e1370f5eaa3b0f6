using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsHomeWithGuestNameAndSavedCoins ()
	{
		GameScene.Start (GameScene.Prefs ((GameManager.COIN, 42)));

		Assert.StartsWith ("Guest-", HomeManager.Instance.playernameText.text);
		Assert.Equal ("42", HomeManager.Instance.coinText.text);
		Assert.True (PhotonNetwork.connected);
		Assert.Empty (Engine.Errors);
	}
}
