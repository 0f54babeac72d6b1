using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartWritesTheOptionsFileWithItsDefaults()
	{
		Game.Start();
		Assert.True(Game.Until(() => GameObject.Find("MainRoot") != null && File.Exists(Path.Combine(Application.persistentDataPath, "Compass_APdataScript.xml"))));
		Assert.Contains("<BGM>1</BGM>", Game.Options);
		Assert.Contains("<Condition>1</Condition>", Game.Options);
	}
}
