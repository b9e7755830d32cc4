/*
 * Mirrors a UI Graphic's mesh horizontally, vertically or both, around the center of its
 * RectTransform. It works as an IMeshModifier that the Graphic calls during its vertex rebuild.
 * The flip flags live in serialized fields. Changing either one, through its property or in the
 * inspector, marks the Graphic's vertices dirty so the next rebuild applies the new flip.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO.Utilities
{
    [AddComponentMenu("UI/Flippable"), DisallowMultipleComponent, RequireComponent(typeof(RectTransform), typeof(Graphic))]
    public class UIFlippable : MonoBehaviour, IMeshModifier
    {
        //====================================
        // Public Properties
        //====================================

        public bool horizontal
        {
            get
            {
                return _horizontal;
            }
            set
            {
                // Setting the same value skips the rebuild.
                if (value != _horizontal)
                {
                    _horizontal = value;
                    SetDirty();
                }
            }
        }

        public bool vertical
        {
            get
            {
                return _veritical;
            }
            set
            {
                if (value != _veritical)
                {
                    _veritical = value;
                    SetDirty();
                }
            }
        }

        //====================================
        // MonoBehaviour
        //====================================

        void OnValidate()
        {
            SetDirty();
        }

        //====================================
        // IMeshModifier
        //====================================

        void SetDirty()
        {
            // Requests a mesh rebuild, during which the Graphic calls ModifyMesh.
            GetComponent<Graphic>().SetVerticesDirty();
        }

        void ModifyVertices()
        {
            Vector2 center = GetComponent<RectTransform>().rect.center;

            for (int i = 0, count = _buffer.Count; i < count; i++)
            {
                UIVertex vertex = _buffer[i];
                // Each flipped axis reflects the coordinate across the center, since x + (c - x) *
                // 2 = 2c - x. With a center x of 10, a vertex at 30 moves to -10 and one at -10
                // moves to 30, while z is kept.
                vertex.position = new Vector3(_horizontal ? (vertex.position.x + (center.x - vertex.position.x) * 2.0f) : vertex.position.x, _veritical ? (vertex.position.y + (center.y - vertex.position.y) * 2.0f) : vertex.position.y, vertex.position.z);
                _buffer[i] = vertex;
            }
        }

        void IMeshModifier.ModifyMesh(VertexHelper verts)
        {
            // The reused buffer is filled with the mesh as a triangle stream, flipped in place,
            // then handed back as triangles.
            verts.GetUIVertexStream(_buffer);
            ModifyVertices();
            verts.AddUIVertexTriangleStream(_buffer);
        }

        void IMeshModifier.ModifyMesh(Mesh mesh)
        {
        }

        //====================================
        // Private Variables
        //====================================

        readonly List<UIVertex> _buffer = new List<UIVertex>(4);

        [SerializeField]
        bool _horizontal;
        [SerializeField]
        bool _veritical;
    }
}
