/*
 * Serializable settings naming a surround type together with its damage amount and damage type.
 */
using System;

[Serializable]
public class SurroundTypeData
{
	public string	SurroundType;
	public float	SurroundDamage;
	public string	SurroundDamageType;
}
