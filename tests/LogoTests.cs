/*
 * Checks that the logo scene stays up for 0.9 seconds and reaches login by 1.1.
 */
using UnityEngine;
using Xunit;

public class LogoTests {

	[Fact]
	public void ElLogoEsperaYPideLaEscenaDeLogin() {
		Partida.Nueva();

		Engine.Wait(0.9f);
		Assert.Equal("Logo", Application.loadedLevelName);

		Engine.Wait(0.2f);
		Assert.Equal("LoginAccount", Application.loadedLevelName);
	}
}
