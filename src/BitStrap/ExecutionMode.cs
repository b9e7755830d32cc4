/*
 * Selects whether something applies in the editor, at runtime, or both.
 */
using UnityEngine;

namespace BitStrap
{
    public enum ExecutionMode
    {
        Editor,
        Runtime,
        EditorAndRuntime,
    }
}
