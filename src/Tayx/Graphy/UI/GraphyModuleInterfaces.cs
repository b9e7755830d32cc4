using UnityEngine;

namespace Tayx.Graphy.UI
{
    /// <summary>
    /// Graphy modules whose visibility state can be changed at runtime.
    /// </summary>
    public interface IModifiableState
    {
        /// <summary>
        /// Sets the state of the module
        /// </summary>
        /// <param name="newState">State to set</param>
        /// <param name="silentUpdate">Force the module to update right after changing the state</param>
        void SetState( GraphyManager.ModuleState newState, bool silentUpdate );
    }

    /// <summary>
    /// Graphy modules that can be moved to another screen position.
    /// </summary>
    public interface IMovable
    {
        /// <summary>
        /// Sets the new position of the module
        /// </summary>
        /// <param name="newModulePosition">Position to set</param>
        void SetPosition( GraphyManager.ModulePosition newModulePosition );
    }
}
