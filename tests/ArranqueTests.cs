using UnityEngine;
using Xunit;

public class ArranqueTests {

	[Fact]
	public void ElLoginCargaLaCuentaDelServidorYLlegaAlMundo() {
		Partida.Nueva();
		Partida.Entrar("heroe", "clave1");
		Assert.Equal("WORLD-Ciudadela", Application.loadedLevelName);
		Assert.Equal(25, PlayerController.instance.GetPlayerLevel());
		Assert.Equal(5000, PlayerController.instance.GetPlayerCoins());
		Assert.Equal(3, ItemsControl.instance.items[0].cantidad);
		Assert.True(ItemsControl.instance.items[2].equipado);
	}
}
