/*
 * Serializable holder of a rank number, its description and an experience count.
 */
using System;


[Serializable]
public class BB_Rank
{
	public int rank;

	public string rank_desc;

	public int rank_expiriences;
}
