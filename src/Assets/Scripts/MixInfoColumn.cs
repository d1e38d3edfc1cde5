/*
 * A serializable holder for a single monster type.
 */
using System;

[System.Serializable]
public class MixInfoColumn
{
	public MobType MobTypes;
}
