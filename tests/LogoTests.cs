using UnityEngine;
using Xunit;

public class LogoTests {

	[Fact]
	public void ElLogoEsperaYPideLaEscenaDeLogin() {
		Engine.Reset();
		bool cargada = false;
		Engine.RegisterScene("Logo", () => new GameObject("Logo").AddComponent<LogoZalreren>().TiempoEstancia = 1f);
		Engine.RegisterScene("LoginAccount", () => cargada = true);
		Engine.LoadFirst("Logo");

		Engine.Wait(0.9f);
		Assert.Equal("Logo", Application.loadedLevelName);
		Assert.False(cargada);

		Engine.Wait(0.2f);
		Assert.True(cargada);
		Assert.Equal("LoginAccount", Application.loadedLevelName);
	}
}
