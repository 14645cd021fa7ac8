/*
 * Checks two rules on their own: how ByteReader.ReadDictionary turns key = value lines into a
 * dictionary, and when SaveLoad.UpdateScoreBeforeSave replaces the bests held in VariableManager's
 * static fields.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: the label files' reader and the best-score update.
/// </summary>
public class RulesTests
{
	[Fact]
	public void ReadDictionaryReadsKeyValueLines()
	{
		// The // line, the empty key and the empty value are dropped. The text after the first =
		// is kept, \n becomes a newline, the unterminated last line is read, and the repeated Play
		// takes the later value.
		string text						=	"// comment = skipped\r\nPlay = Play\nsum = a=b\n= no key\nno value =\nHowTo = one\\ntwo\nPlay = Again\nlast = line";
		Dictionary<string, string> dict	=	new ByteReader(Encoding.UTF8.GetBytes(text)).ReadDictionary();
		Assert.Equal(new[] { "Play", "sum", "HowTo", "last" }, dict.Keys);
		Assert.Equal("Again", dict["Play"]);
		Assert.Equal("a=b", dict["sum"]);
		Assert.Equal("one\ntwo", dict["HowTo"]);
		Assert.Equal("line", dict["last"]);
	}

	/// <summary>
	/// 50/8 beats the 60/9 bests; 50/10 and 70/8 each beat only one and change nothing; with bests
	/// of 0/0, 70/12 is taken.
	/// </summary>
	[Theory]
	[InlineData(50, 8, 60, 9, 50, 8)]
	[InlineData(50, 10, 60, 9, 60, 9)]
	[InlineData(70, 8, 60, 9, 60, 9)]
	[InlineData(70, 12, 0, 0, 70, 12)]
	public void UpdateScoreBeforeSaveTakesARunThatBeatsBothBests(int time, int steps, int bestTime, int bestStep, int newTime, int newStep)
	{
		VariableManager.currentTime		=	time;
		VariableManager.counterStep		=	steps;
		VariableManager.bestTime		=	bestTime;
		VariableManager.bestStep		=	bestStep;
		new GameObject("SaveLoad").AddComponent<SaveLoad>().UpdateScoreBeforeSave();
		Assert.Equal(newTime, VariableManager.bestTime);
		Assert.Equal(newStep, VariableManager.bestStep);
	}
}
