/*
 * Wraps a QuestName so it can be serialized, and converts implicitly from a plain value.
 */
using System;

[Serializable]
public class QuestNameStableEnum : StableEnum<QuestName>
{
	public static implicit operator QuestNameStableEnum(QuestName value)
	{
		return new QuestNameStableEnum() { _value = value };
	}
}
