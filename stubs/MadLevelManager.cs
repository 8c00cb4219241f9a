// Stand-in for the MadLevelManager plug-in: the level configuration is read from Levels.txt, the
// game's own data (src/), and a level loads its scene through Application.LoadLevel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace MadLevelManager
{
	public static class MadLevel
	{
		public enum Type { Other, Level }

		public static string arguments, currentLevelName, currentGroupName;
		public static MadLevelConfiguration activeConfiguration = MadLevelConfiguration.Load();
		// No level in Levels.txt has an extension.
		public static bool hasExtension => false;

		public static void LoadLevelByName(string levelName)
		{
			var level = activeConfiguration.FindLevelByName(levelName);
			arguments = level.arguments;
			currentLevelName = level.name;
			currentGroupName = activeConfiguration.groups[level.groupId].name;
			Application.LoadLevel(level.sceneName);
		}

		public static bool HasNextInGroup(Type levelType)
		{
			var current = activeConfiguration.FindLevelByName(currentLevelName);
			return activeConfiguration.levels.Any(l => l.groupId == current.groupId && l.type == levelType && l.order > current.order);
		}

		public static bool CanContinue() => hasExtension;
		public static void Continue() => throw new InvalidOperationException("the level has no extension to continue");
	}

	public class MadLevelConfiguration
	{
		public class Group { public int id; public string name; }
		public class Level { public string name, sceneName, arguments; public MadLevel.Type type; public int groupId, order; }

		public List<Group> groups = new List<Group>();
		public List<Level> levels = new List<Level>();

		public Level FindLevelByName(string levelName) => levels.FirstOrDefault(l => l.name == levelName);
		public Group FindGroupByName(string groupName) => groups.FirstOrDefault(g => g.name == groupName);

		// Each line: name, type, scene, arguments, group, tab-separated; the order is the file's.
		internal static MadLevelConfiguration Load()
		{
			var c = new MadLevelConfiguration();
			foreach (var line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Levels.txt")).Where(l => !l.StartsWith("#")))
			{
				var f = line.Split('\t');
				var group = c.FindGroupByName(f[4]);
				if (group == null) c.groups.Add(group = new Group { id = c.groups.Count, name = f[4] });
				c.levels.Add(new Level { name = f[0], type = Enum.Parse<MadLevel.Type>(f[1]), sceneName = f[2], arguments = f[3], groupId = group.id, order = c.levels.Count });
			}
			return c;
		}
	}

	public static class MadLevelProfile
	{
		static HashSet<string> completed = new HashSet<string>();

		public static void SetCompleted(string levelName, bool isCompleted)
		{
			if (isCompleted) completed.Add(levelName); else completed.Remove(levelName);
		}

		public static bool IsCompleted(string levelName) => completed.Contains(levelName);
	}
}
