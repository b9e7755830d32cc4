/*
 * Uses the base environment generation unchanged, with the plain config and list types.
 */
using UnityEngine;

public class SimpleEnvironmentGenerator : BaseEnvironmentGenerator<BaseEnvironmentItemConfig, BaseEnvironmentItemConfigList>
{

}
