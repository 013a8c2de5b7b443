/*
 * Checks how LangXML picks its string table from the Loc folder under the data path. WriteLoc
 * writes a minimal table holding only id 0. The tests cover the default table, one file replacing
 * it, and two files or a broken file falling back.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LocalisationTests
{
	static void WriteLoc(string dataPath, string file, string value)
	{
		Directory.CreateDirectory(Path.Combine(dataPath, "Loc"));
		File.WriteAllText(Path.Combine(dataPath, "Loc", file),
			"<LangText><content><Str id=\"0\" value=\"" + value + "\" /></content></LangText>");
	}

	[Fact]
	public void DefaultTableLoadsAndMissingLabelGivesFallback()
	{
		TestWorld.Begin();
		LangXML.LoadLocalizeXML();
		Assert.Equal("Ok", LangXML.Label(0));
		// A missing id returns the caller's fallback text.
		Assert.Equal("fallback", LangXML.Label(100000, "fallback"));
	}

	[Fact]
	public void SingleFileInLocReplacesDefault()
	{
		string data = TestWorld.Begin();
		WriteLoc(data, "de.xml", "Gut");
		LangXML.LoadLocalizeXML();
		Assert.Equal("Gut", LangXML.Label(0));
		// Id 1 misses even though the default has more labels, so a file replaces the table whole
		// instead of merging.
		Assert.Equal("fallback", LangXML.Label(1, "fallback"));
	}

	[Fact]
	public void TwoFilesOrBrokenFileFallBackToDefault()
	{
		string data = TestWorld.Begin();
		WriteLoc(data, "de.xml", "Gut");
		WriteLoc(data, "fr.xml", "Bon");
		LangXML.LoadLocalizeXML();
		Assert.Equal("Ok", LangXML.Label(0));

		File.Delete(Path.Combine(data, "Loc", "fr.xml"));
		// Truncated XML with a single file still loads the default table.
		File.WriteAllText(Path.Combine(data, "Loc", "de.xml"), "<LangText><content>");
		LangXML.LoadLocalizeXML();
		Assert.Equal("Ok", LangXML.Label(0));
	}
}
