/*
 * Wraps Layer entries in a CustomPropertyArray so a list of cavern layers serializes as one field.
 */
using System;
using DALRITRO.Utilities;

namespace Caverns {
    
    [ Serializable ]
    public class LayerArray : CustomPropertyArray <Layer> { }
}
