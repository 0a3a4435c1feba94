using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstLaunchPlaysTheOpeningThenBuildsTheRoom()
	{
		Scene.Start();
		Assert.NotNull( GameObject.Find( "UI Root/Panel5/OPening(Clone)" ) );
		Scene.Run( "tap UI Root/Panel5/OPTap(Clone)", "wait 2" );
		Assert.NotNull( GameObject.Find( "UI Root/Panel5/OP2(Clone)" ) );
		Scene.Run( "tap UI Root/Panel5/OPTap(Clone)", "wait 2", "tap UI Root/Panel5/OPTap(Clone)", "wait 2" );
		Assert.Null( GameObject.Find( "UI Root/Panel5/OPTap(Clone)" ) );
		Assert.NotNull( GameObject.Find( "UI Root/Panel2/Chara1(Clone)" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "Opening" ) );
		Assert.Equal( 200, PlayerPrefs.GetInt( "Money" ) );
		Assert.Equal( 5, PlayerPrefs.GetInt( "Food" ) );
		Scene.NoErrors();
	}
}
