/*
 * Copies the committed InfoResources.xml into a fresh data folder, runs mXMLResources.CreateEnum,
 * and checks that the generated InfoData.cs matches the committed file text exactly.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class GameResourcesTests
{
	[Fact]
	public void CreateEnumWritesTheCommittedInfoData()
	{
		string data = TestWorld.Begin();
		string assets = Path.GetDirectoryName(EngineDriver.ResourcesPath);
		Directory.CreateDirectory(data + "/Resources/XML");
		File.Copy(assets + "/Resources/XML/InfoResources.xml", data + "/Resources/XML/InfoResources.xml");
		mXMLResources.CreateEnum();
		Assert.Equal(File.ReadAllText(assets + "/Scripts/Caldevex/Info/InfoData.cs"),
			File.ReadAllText(data + "/Scripts/Caldevex/Info/InfoData.cs"));
	}
}
