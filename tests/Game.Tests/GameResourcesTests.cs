using System.IO;
using UnityEngine;
using Xunit;

public class GameResourcesTests
{
	[Fact]
	public void CreateEnumWritesTheCommittedInfoData()
	{
		EngineDriver.Reset();
		string assets = EngineDriver.DataPath;
		string tmp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(tmp + "/Resources/XML");
		File.Copy(assets + "/Resources/XML/InfoResources.xml", tmp + "/Resources/XML/InfoResources.xml");
		EngineDriver.DataPath = tmp;
		try
		{
			mXMLResources.CreateEnum();
			Assert.Equal(File.ReadAllText(assets + "/Scripts/Caldevex/Info/InfoData.cs"),
				File.ReadAllText(tmp + "/Scripts/Caldevex/Info/InfoData.cs"));
		}
		finally
		{
			EngineDriver.DataPath = assets;
			Directory.Delete(tmp, true);
		}
	}
}
