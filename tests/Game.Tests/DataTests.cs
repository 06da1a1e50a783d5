using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class DataTests
{
	/// <summary>The tables of the test data file DataTables.</summary>
	private static Dictionary<string, UtTable> ReadTestTables()
	{
		TestGame.Start(null);
		Dictionary<string, UtTable> tables = new Dictionary<string, UtTable>();
		UtDataIO.TableCollectionResAssign(((TextAsset)Resources.Load("DataTables", typeof(TextAsset))).bytes, tables);
		return tables;
	}

	[Fact]
	public void CreditsScrollShowsTheCreditsTableLines()
	{
		// The test level with the repository's own credits table.
		TestGame.Start(null);
		Driver.Setup(Path.Combine(TestGame.pData, "Levels"), Path.Combine(TestGame.pRepo, "Resources"), Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N")));
		Driver.LoadLevel("DataCredits");
		Driver.Run(12f);
		string[] lines = Driver.pScreen.Where(d => d.mKind == "Label").Select(d => d.mText).ToArray();
		Assert.Equal(new[] { "Credits", "Producer", "A. Producer", "Programming", "A. Programmer", "B. Programmer" }, lines);
	}

	[Fact]
	public void TableValuesAreReadByFieldType()
	{
		UtTable t = ReadTestTables()["tnRules"];
		int name = t.GetFieldIndex("tfName"), count = t.GetFieldIndex("tfCount"), tex = t.GetFieldIndex("tfTextures"), offs = t.GetFieldIndex("tfOffsets");

		Assert.Equal(2, t.GetRecordCount());
		Assert.Equal("Hat", t.GetValue<string>(name, 0));
		Assert.Equal(-3, t.GetValue<int>(count, 0));
		Assert.Equal(1.5f, t.GetValue<float>(t.GetFieldIndex("tfScale"), 0));
		UtRecord hat = t.GetRecord(0);
		Assert.Same(t, hat.pTable);
		Assert.Equal(2, hat.GetArraySize(tex));
		Assert.Equal("HatBlue", hat.GetArrayElementValue<string>(tex, 1));
		Assert.Equal(new Vector3(1.5f, -2f, 0.25f), hat.GetArrayElementValue<Vector3>(offs, 1));
		// A value that a record leaves out is empty.
		Assert.Equal("", t.GetValue<string>(name, 1));
		Assert.Equal(0, t.GetRecord(1).GetArraySize(offs));
	}

	[Fact]
	public void TableFaultsAreLoggedAndGiveEmptyValues()
	{
		Dictionary<string, UtTable> tables = ReadTestTables();
		// A table with a field of no known type is left out; the tables after it are read.
		Assert.False(tables.ContainsKey("tnBroken"));
		Assert.True(TestGame.Logged("Table tnBroken: field tfWhat has no readable type COLOUR"));
		Assert.Equal("kept", tables["tnAfter"].GetValue<string>(0, 0));

		UtTable t = tables["tnRules"];
		int count = t.GetFieldIndex("tfCount"), tex = t.GetFieldIndex("tfTextures");
		// A value not of its field's type, or one that names no field, is logged and left empty.
		Assert.Equal(0, t.GetValue<int>(count, 1));
		Assert.True(TestGame.Logged("Table tnRules record 1: tfCount \"lots\" is no SLONG"));
		Assert.True(TestGame.Logged("Table tnRules record 1: no field tfColour"));

		// A missing field: index -1, no value, no elements.
		int missing = t.GetFieldIndex("tfMissing");
		Assert.Equal(-1, missing);
		Assert.Null(t.GetValue<string>(missing, 0));
		Assert.True(TestGame.Logged("Table tnRules has no field -1"));
		Assert.Equal(0, t.GetRecord(0).GetArraySize(missing));
		// A value read as another type, an array read as one value, a missing element or record.
		Assert.Null(t.GetValue<string>(count, 0));
		Assert.True(TestGame.Logged("Table tnRules: field tfCount is SLONG, read as STRING"));
		Assert.Equal(0, t.GetValue<int>(tex, 0));
		Assert.Null(t.GetRecord(0).GetArrayElementValue<string>(count, 0));
		Assert.Null(t.GetRecord(0).GetArrayElementValue<string>(tex, 2));
		Assert.True(TestGame.Logged("Table tnRules: field tfTextures has no element 2"));
		Assert.Null(t.GetValue<string>(0, 2));
		Assert.True(TestGame.Logged("Table tnRules has no record 2"));

		// An unreadable file adds nothing.
		Dictionary<string, UtTable> none = new Dictionary<string, UtTable>();
		UtDataIO.TableCollectionResAssign(Encoding.UTF8.GetBytes("<Tables><Table name=\"tnCut\">"), none);
		Assert.Empty(none);
		Assert.True(TestGame.Logged("Table data is not readable"));
	}

	[Fact]
	public void UnlockTablesGiveEachKindsLevels()
	{
		TestGame.Start(null, TestGame.pRepo);
		Assert.Equal(20, UnlockTables.GetUnlockLevel("House", 2801));
		Assert.Equal(0, UnlockTables.GetUnlockLevel("House", 1202));
		// A level above the gold before and up to the gold after unlocks something new.
		Assert.True(UnlockTables.IsNewAssetUnlocked("House", 19, 20));
		Assert.False(UnlockTables.IsNewAssetUnlocked("House", 20, 39));
		Assert.True(UnlockTables.IsNewAssetUnlocked("Avatar", 10, 15));
	}

	[Fact]
	public void IdleHelpVoicesPlayInTurnAfterTheIdleTime()
	{
		TestGame.Start(null);
		CoIdleManager idle = (CoIdleManager)new GameObject("Idle").AddComponent(typeof(CoIdleManager));
		idle._IdleTime = 2f;
		idle._VOs = new AudioClip[] { (AudioClip)Resources.Load("VoHelpA", typeof(AudioClip)), (AudioClip)Resources.Load("VoHelpB", typeof(AudioClip)) };
		AudioSource voice = SnChannel.FindChannel("VO_Pool", "VOChannel").pAudioSource;

		Driver.Run(3f);
		Assert.Null(voice.clip);			// idles not started
		idle.StartIdles();
		Driver.Run(1.5f);
		idle.ResetIdles();				// the player did something
		Driver.Run(1.5f);
		Assert.Null(voice.clip);
		Driver.Run(0.6f);
		Assert.Equal("VoHelpA", voice.clip.name);
		Driver.Run(2f);
		Assert.Equal("VoHelpB", voice.clip.name);
		idle.StopIdles();
		Driver.Run(2f);
		Assert.Equal("VoHelpB", voice.clip.name);
	}
}
