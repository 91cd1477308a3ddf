/*
 * Boots the menu, then loads the empty scene and checks that one more frame moves on to the main
 * scene with its car, arch and game manager, and no logged errors.
 */
using UnityEngine;
using Xunit;

public class BootTests {
	[Fact]
	public void EmptySceneLoadsTheGameAndTheGameManagerSurvives() {
		Scenes.Register();
		Application.LoadLevel("MainMenu");
		Host.Step(2);
		Application.LoadLevel("EmptyScene");
		Host.Step();
		Assert.Equal("EmptyScene", Application.loadedLevelName);
		Host.Step();
		Assert.Equal("MainScene", Application.loadedLevelName);
		Assert.Equal("Toyota", GameObject.FindWithTag("Car").name);
		Assert.NotNull(GameObject.FindWithTag("Arch"));
		Assert.NotNull(GameObject.Find("GameManager"));
		Assert.Empty(Host.errors);
	}
}
