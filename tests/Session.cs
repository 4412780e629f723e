using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A page started through the host, with what it prints.</summary>
public class Session {
	readonly StringWriter output = new StringWriter();

	public Session(string page) {
		Console.SetOut(output);
		Scenes.start(page);
	}

	/// <summary>Runs the commands and returns what was printed since the last call.</summary>
	public string run(params string[] commands) {
		foreach (string c in commands) Commands.run(c);
		string printed = output.ToString();
		output.GetStringBuilder().Clear();
		return printed;
	}

	public static T get<T>(string path) {
		return Commands.find(path).GetComponent<T>();
	}
}
