/*
 * Feeds phrases to Censure.IsMatches and expects listed insults to match even when spaced out,
 * inflected, broken by a digit, stretched with repeated letters or inside a sentence, and harmless
 * text not to match.
 */
using UnityEngine;
using Xunit;

public class RulesTests : World
{
    [Theory]
    [InlineData("you idiot", true)]
    [InlineData("i d i o t", true)]
    [InlineData("so stupidly", true)]
    [InlineData("airhead", true)]
    [InlineData("dumbest", true)]
    [InlineData("morons", true)]
    [InlineData("id1iot", true)]
    [InlineData("noooooob", true)]
    [InlineData("you are such a big i d i o t", true)]
    [InlineData("hello pilots", false)]
    public void CensureCatchesListedWords(string text, bool listed)
    {
        Assert.Equal(listed, Censure.IsMatches(text));
    }
}
