using UnityEngine;
using System;

/// <summary>
/// プレイモードを抜けても、シーン遷移しても破棄されないシングルトンオブジェクトのアトリビュート
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class PersistentAmongPlayModeAttribute : Attribute
{
}
