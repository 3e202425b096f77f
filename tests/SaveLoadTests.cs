/*
 * Checks scene saving and loading: files read back through the loadScene button, the span point
 * chain and the wall pieces laid between points, the older array format, refused files with their
 * console messages, and the PlayerPrefs source. Each test rebuilds with Start, which deletes the
 * scene file, so no file carries over between tests.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Host;
using Object = UnityEngine.Object;

public class SaveLoadTests
{
	/// <summary>
	/// Three span points on the z axis, 2.5 apart, linked by next/prev ids into one chain, with no
	/// entities.
	/// </summary>
	const string Spans = "{\"formatVersion\":2,\"activeArtpack\":0,\"entities\":[],\"spanPoints\":["
		+ "{\"spanPointId\":0,\"position\":{\"x\":0,\"y\":0,\"z\":0},\"next\":1},"
		+ "{\"spanPointId\":1,\"position\":{\"x\":0,\"y\":0,\"z\":2.5},\"next\":2,\"prev\":0},"
		+ "{\"spanPointId\":2,\"position\":{\"x\":0,\"y\":0,\"z\":5},\"prev\":1}]}";

	static void Load(string text)
	{
		File.WriteAllText(VRMT_Config.SceneToLoad, text);
		Run("click loadScene");
	}

	/// <summary>
	/// Sorted by z, so indices 0 to 2 follow the chain order in Spans.
	/// </summary>
	static VRMT_SpanPointEntity[] SpanPoints
	{
		get { return VRMT_SpanPointEntity.SpanPointContainer.GetComponentsInChildren<VRMT_SpanPointEntity>().OrderBy(p => p.transform.position.z).ToArray(); }
	}

	static Transform[] Pieces { get { return Object.FindObjectsOfType<Transform>().Where(t => t.name == "Wall Piece 0(Clone)").ToArray(); } }

	[Fact]
	public void SaveAndLoadRoundTripPropsSubEntitiesAndSpanPoints()
	{
		Start();
		Run("key space");
		Load(Spans);
		Run("click propSelect 0", "key space", "down 0", "up 0");
		Transform prop = Assert.Single(Entities);
		// Rotation, scale and a sub-entity's position are set by hand so the round trip shows each
		// of them is saved, not only the defaults.
		prop.rotation = Quaternion.Euler(0, 30, 0);
		prop.localScale = new Vector3(2, 2, 2);
		prop.GetComponentsInChildren<VRMT_SubEntity>()[0].transform.position = new Vector3(1, 2, 3);
		Run("key space", "click saveScene");
		Assert.True(VRMT_EntitySaveLoad.AllChangesSaved);
		string saved = File.ReadAllText(VRMT_Config.SceneToLoad);
		// A child with no entity component makes the next save throw. The exception is logged and
		// the earlier file is left unchanged.
		new GameObject("Not an entity").transform.parent = VRMT_Entity.entityContainer;
		Assert.Contains("NullReferenceException", Log(() => Run("click saveScene")));
		Assert.Equal(saved, File.ReadAllText(VRMT_Config.SceneToLoad));

		// Start deletes the file again, so the saved text kept in memory is what gets loaded.
		Start();
		Run("key space");
		Load(saved);
		Transform loaded = Assert.Single(Entities);
		Assert.Equal(0, loaded.GetComponent<VRMT_Entity>().originalArtpackPropIdx);
		Assert.Equal(prop.position.z, loaded.position.z);
		Assert.Equal(prop.rotation.y, loaded.rotation.y);
		Assert.Equal(2, loaded.localScale.x);
		Near(0, Vector3.Distance(new Vector3(1, 2, 3), loaded.GetComponentsInChildren<VRMT_SubEntity>()[0].transform.position));
		VRMT_SpanPointEntity[] points = SpanPoints;
		Assert.Equal(3, points.Length);
		// The next and prev links are rebuilt from ids, and the ends stay null.
		Assert.True(points[0].next == points[1] && points[1].next == points[2] && points[2].next == null);
		Assert.True(points[0].prev == null && points[1].prev == points[0] && points[2].prev == points[1]);
		Assert.Equal(2.5f, points[1].transform.position.z);
		Assert.Equal(new[] { 0, 1, 2 }, points.Select(p => p.id));
	}

	[Fact]
	public void SpansLayStretchedPiecesAndErase()
	{
		Start();
		Run("key space");
		Load(Spans);
		VRMT_SpanPointEntity[] points = SpanPoints;
		// Each 2.5-unit span is laid as two pieces stretched to 1.25 in z, starting at 0, 1.25,
		// 2.5 and 3.75.
		Assert.Equal(4, Pieces.Length);
		Assert.All(Pieces, piece => Near(1.25f, piece.localScale.z));
		Assert.Equal(new[] { 0, 1.25f, 2.5f, 3.75f }, Pieces.Select(piece => piece.position.z).OrderBy(z => z));
		Transform wall = points[0].WholeSpanColliderTrans;
		Assert.Same(points[0], wall.GetComponent<VRMT_Span>().startEntity);
		Assert.Equal(VRMT_Layers.SpanNum, wall.gameObject.layer);
		Near(1.25f, wall.position.z);
		Near(2.5f, wall.localScale.z);

		// Erasing the middle point joins its neighbours into one span of five pieces. EraseSpan
		// then removes every piece and destroys both points, which then compare false as Unity
		// objects.
		points[1].EraseSpanPoint();
		Assert.True(points[0].next == points[2] && points[2].prev == points[0]);
		Assert.Equal(5, Pieces.Length);
		points[0].EraseSpan();
		Assert.Empty(Pieces);
		Assert.False(points[0] || points[2]);
	}

	[Fact]
	public void FormatOneFileLoads()
	{
		Start();
		Run("key space");
		// A top-level array is the older format with flat "position.x" keys. The full entry loads
		// as prop 2 of artpack 0, and the entry with only propIdx is logged and skipped.
		string log = Log(() => Load("[{\"propIdx\":2,\"position.x\":1,\"position.y\":0,\"position.z\":2,\"rotation.x\":0,\"rotation.y\":0,"
			+ "\"rotation.z\":0,\"rotation.w\":1,\"scale.x\":1,\"scale.y\":1,\"scale.z\":1},{\"propIdx\":3}]"));
		Transform loaded = Assert.Single(Entities);
		Assert.Equal("Prop 0-2(Clone)", loaded.name);
		Assert.Equal(new Vector3(1, 0, 2), loaded.position);
		Assert.Contains("missing some fields", log);
	}

	/// <summary>
	/// Each row pairs a bad file with the console message it must produce. Empty text and
	/// unparsable text give the same null-data message.
	/// </summary>
	[Theory]
	[InlineData("{\"formatVersion\":3,\"activeArtpack\":0,\"entities\":[],\"spanPoints\":[]}", "Unsupported file format version number.")]
	[InlineData("{\"formatVersion\":2,\"entities\":[],\"spanPoints\":[]}", "Save file is missing active artpack and/or entity listing!")]
	[InlineData("{\"formatVersion\":2,\"activeArtpack\":0,\"entities\":[{\"propIdx\":1,\"position\":{\"x\":0,\"y\":0,\"z\":0}}],\"spanPoints\":[]}",
		"LoadFromJSON.loadJson.objJson is missing some fields.")]
	[InlineData("{\"formatVersion\":2,\"activeArtpack\":0,\"entities\":[{\"propIdx\":1,\"position\":{\"x\":0,\"y\":0},"
		+ "\"rotation\":{\"x\":0,\"y\":0,\"z\":0,\"w\":1},\"scale\":{\"x\":1,\"y\":1,\"z\":1}}],\"spanPoints\":[]}", "Some data missing on pos/rot/scale")]
	[InlineData("", "Load data is null!")]
	[InlineData("not json {", "Load data is null!")]
	[InlineData(null, "Load data is null!")]
	public void BadFilesAreRefusedWithConsoleMessages(string text, string message)
	{
		Start();
		Run("key space");
		// null stands for no file at all: Start has deleted it, so loadScene is clicked directly
		// and a file problem is logged.
		if (text == null)
			Assert.Contains("File problem", Log(() => Run("click loadScene")));
		else
			Load(text);
		Assert.Contains(message, ConsoleText);
		Assert.Empty(Entities);
	}

	[Fact]
	public void AScriptsExceptionIsLoggedAndTheRunGoesOn()
	{
		Start();
		Run("key space");
		// propIdx 99 is past the prop list, so loading throws. A later click still runs, and
		// save-on-quit, starting off, reports True.
		string log = Log(() => Load("{\"formatVersion\":2,\"activeArtpack\":0,\"entities\":[{\"propIdx\":99,\"position\":{\"x\":0,\"y\":0,\"z\":1},"
			+ "\"rotation\":{\"x\":0,\"y\":0,\"z\":0,\"w\":1},\"scale\":{\"x\":1,\"y\":1,\"z\":1}}],\"spanPoints\":[]}"));
		Assert.Contains("IndexOutOfRangeException", log);
		Assert.Contains("Will save on quit: True", Log(() => Run("click toggleSaveOnQuit")));
		VRMT_GameController.ToggleSaveOnQuit();
	}

	[Fact]
	public void PlayerPrefsSourceSavesAndLoads()
	{
		// The data source is a private static field, so reflection switches it, and finally always
		// sets it back to LocalFile. The save goes to the PlayerPrefs key "scene" instead of the
		// file. The next Start loads that entry, and with the key deleted, loadScene reports it
		// and leaves no entities.
		FieldInfo source = typeof(VRMT_EntitySaveLoad).GetField("saveLoadDataSource", BindingFlags.NonPublic | BindingFlags.Static);
		source.SetValue(null, DataSource.PlayerPrefs);
		try
		{
			Start();
			Run("down 0", "up 0", "key space", "click saveScene");
			Assert.Contains("\"propIdx\":1", PlayerPrefs.GetString("scene"));
			Assert.False(File.Exists(VRMT_Config.SceneToLoad));
			Start();
			Assert.Single(Entities);
			PlayerPrefs.DeleteKey("scene");
			Run("key space", "click loadScene");
			Assert.Contains("No scene entry in playerprefs to load the scene from!", ConsoleText);
			Assert.Empty(Entities);
		}
		finally
		{
			source.SetValue(null, DataSource.LocalFile);
			PlayerPrefs.DeleteKey("scene");
		}
	}
}
