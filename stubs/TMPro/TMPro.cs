// Stand-in for TextMeshPro (not the real package): a text that lays its characters out as quads in
// one mesh, the text-changed event, and only what the game's scripts and the start use.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public struct TMP_CharacterInfo
    {
        public char character;
        public Vector3 bottomLeft, topRight;
        public bool isVisible;
        public int materialReferenceIndex, vertexIndex;
    }

    public struct TMP_LineInfo
    {
        public int firstCharacterIndex, lastCharacterIndex;
    }

    public struct TMP_MeshInfo
    {
        public Mesh mesh;
        public Vector3[] vertices;
    }

    public class TMP_TextInfo
    {
        public int characterCount, lineCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
        public TMP_MeshInfo[] meshInfo = { new TMP_MeshInfo { mesh = new Mesh(), vertices = new Vector3[0] } };
    }

    public class FastAction<A>
    {
        readonly List<Action<A>> actions = new List<Action<A>>();

        public void Add(Action<A> action) => actions.Add(action);

        public void Remove(Action<A> action) => actions.Remove(action);

        public void Call(A argument)
        {
            foreach (Action<A> action in actions.ToArray())
            {
                action(argument);
            }
        }
    }

    public static class TMPro_EventManager
    {
        public static readonly FastAction<UnityEngine.Object> TEXT_CHANGED_EVENT = new FastAction<UnityEngine.Object>();
    }

    public class TMP_Text : Component
    {
        const float charWidth = 20, lineHeight = 40;
        string content = "";

        [NonSerialized] public TMP_TextInfo textInfo = new TMP_TextInfo();
        /// <summary>Stand-in only: how often UpdateGeometry has taken new vertices, and the last ones.</summary>
        [NonSerialized] public int geometryUpdates;
        [NonSerialized] public Vector3[] shownVertices = new Vector3[0];

        public string text
        {
            get { return content; }
            set
            {
                if ((value ?? "") == content)
                {
                    return;
                }
                content = value ?? "";
                // In this stub the setter lays the text out and raises TEXT_CHANGED_EVENT at once,
                // whereas TextMeshPro only marks the text dirty and does both when it next
                // generates the mesh.
                ForceMeshUpdate();
                TMPro_EventManager.TEXT_CHANGED_EVENT.Call(this);
            }
        }

        /// <summary>Lays the text out again into the same textInfo: a quad of four vertices a
        /// character, lines split at '\n', blanks not visible.</summary>
        public void ForceMeshUpdate()
        {
            int count = content.Length;
            TMP_CharacterInfo[] chars = new TMP_CharacterInfo[count];
            List<TMP_LineInfo> lines = new List<TMP_LineInfo>();
            Vector3[] vertices = new Vector3[count * 4];
            int line = 0, column = 0, first = 0;
            for (int i = 0; i < count; i++)
            {
                // Every character takes a fixed 20 by 40 cell here, and lines break only at '\n';
                // TextMeshPro sizes each glyph from its font asset and can also wrap lines at the
                // width of its rectangle.
                Vector3 bottomLeft = new Vector3(column * charWidth, -(line + 1) * lineHeight);
                Vector3 topRight = bottomLeft + new Vector3(charWidth, lineHeight);
                chars[i] = new TMP_CharacterInfo { character = content[i], bottomLeft = bottomLeft, topRight = topRight, isVisible = !char.IsWhiteSpace(content[i]), vertexIndex = i * 4 };
                vertices[i * 4] = bottomLeft;
                vertices[i * 4 + 1] = new Vector3(bottomLeft.x, topRight.y);
                vertices[i * 4 + 2] = topRight;
                vertices[i * 4 + 3] = new Vector3(topRight.x, bottomLeft.y);
                column++;
                if (content[i] == '\n' || i == count - 1)
                {
                    lines.Add(new TMP_LineInfo { firstCharacterIndex = first, lastCharacterIndex = i });
                    first = i + 1;
                    line++;
                    column = 0;
                }
            }
            textInfo.characterCount = count;
            textInfo.characterInfo = chars;
            textInfo.lineCount = lines.Count;
            textInfo.lineInfo = lines.ToArray();
            textInfo.meshInfo[0].vertices = vertices;
            textInfo.meshInfo[0].mesh.vertices = (Vector3[])vertices.Clone();
        }

        public void UpdateGeometry(Mesh mesh, int index)
        {
            geometryUpdates++;
            shownVertices = (Vector3[])mesh.vertices.Clone();
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
