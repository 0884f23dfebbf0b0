using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts share static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a fresh game: Global unset, the store unpaid and chance seeded. Scenes are laid out and
/// driven through the example, as the program joins them.
/// </summary>
public abstract class SceneTest {
	protected readonly StringWriter output = new StringWriter();

	protected SceneTest() {
		foreach (var field in typeof(Global).GetFields()) {
			field.SetValue(null, field.FieldType == typeof(string) ? null : Convert.ChangeType(0, field.FieldType));
		}
		GoogleIAB.AnswerPaid(false);
		UnityEngine.Random.InitState(1);
	}

	protected void Open(string scene) => Host.Open(scene, output);

	// Runs the command and gives what the example printed for it.
	protected string Run(string command) {
		output.GetStringBuilder().Clear();
		Host.Run(command, output);
		return output.ToString();
	}

	protected static string Label(string name) => GameObject.Find(name).GetComponent<GUIText>().text;

	protected static bool Shown(string name) => GameObject.Find(name).GetComponent<GUITexture>().enabled;
}
