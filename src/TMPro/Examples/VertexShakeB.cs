using System.Collections;
using UnityEngine;


namespace TMPro.Examples
{

    
    /// <summary>
    /// Shakes the text. Each line turns by one random angle about its own center, and each visible
    /// character is randomly rescaled about its own center. The layout is rebuilt every 0.1 s.
    /// </summary>
    public class VertexShakeB : MonoBehaviour
    {

        private TMP_Text m_TextComponent;

        private bool hasTextChanged;


        public float AngleMultiplier = 1f;       
        public float SpeedMultiplier = 1f;      
        public float CurveScale = 1f;           


        void Awake()
        {
            m_TextComponent = GetComponent<TMP_Text>();
        }


        void OnEnable()
        {
            // Registered here and removed in OnDisable, so a disabled or destroyed component is
            // never called on text changes.
            TMPro_EventManager.TEXT_CHANGED_EVENT.Add(ON_TEXT_CHANGED);
            // Started here, so the shake runs again each time the text is shown.
            StartCoroutine(AnimateVertexColors());
        }


        void OnDisable()
        {
            TMPro_EventManager.TEXT_CHANGED_EVENT.Remove(ON_TEXT_CHANGED);
        }


        /// <summary>
        /// obj is not compared with m_TextComponent, so a change to any TMP text sets the flag and
        /// forces reallocation.
        /// </summary>
        void ON_TEXT_CHANGED(Object obj)
        {
            if (m_TextComponent)
                hasTextChanged = true;
        }


        /// <summary>
        /// Method to animate vertex positions of a TMP Text object.
        /// </summary>
        /// <returns></returns>
        IEnumerator AnimateVertexColors()
        {
            // Force an update of the mesh to get valid information.
            m_TextComponent.ForceMeshUpdate();

                        
            TMP_TextInfo textInfo = m_TextComponent.textInfo;


            // Empty at the start, so the first pass always allocates.
            Vector3[][] copyOfVertices = new Vector3[0][];

            hasTextChanged = true; // Set the Text Changed flag so we capture the vertices on startup.


            while (true)
            {

                // Allocate new vertices
                if (hasTextChanged) 
                {
                    // Only allocate new array if necessary as this will result in Garbage Collection.
                    if (copyOfVertices.Length < textInfo.meshInfo.Length)
                    {
                        // The outer array only grows. When there are fewer meshes, the extra slots
                        // are kept.
                        copyOfVertices = new Vector3[textInfo.meshInfo.Length][];
                    }

                    for (int i = 0; i < textInfo.meshInfo.Length; i++)
                    {
                        int length = textInfo.meshInfo[i].vertices.Length;

                        // Each copy is sized to match its mesh, because the whole array is
                        // assigned to mesh.vertices below.
                        copyOfVertices[i] = new Vector3[length];
                    }

                    hasTextChanged = false;
                }

                int characterCount = textInfo.characterCount;

                // If No Characters then just yield and wait for some text to be added
                if (characterCount == 0)
                {
                    // Polls four times a second while there is no text.
                    yield return new WaitForSeconds(0.25f);
                    continue;
                }


                // Iterate through each line of the text
                int lineCount = textInfo.lineCount;
                for (int i = 0; i < lineCount; i++)
                {
                    int firstCharacterIndex = textInfo.lineInfo[i].firstCharacterIndex;
                    int lastCharacterIndex = textInfo.lineInfo[i].lastCharacterIndex;

                    // Pre-compute center of each Line in case it is scaled or rotated.
                    Vector3 offset = (textInfo.characterInfo[firstCharacterIndex].bottomLeft + textInfo.characterInfo[lastCharacterIndex].topRight) / 2;

                    // One angle per line, so all its characters turn together, by at most 0.25
                    // degrees either way.
                    Quaternion hrs = Quaternion.Euler(0, 0, Random.Range(-0.25f, 0.25f));

                    // Iterate through each character of the line
                    for (int ch = firstCharacterIndex; ch <= lastCharacterIndex; ch++)
                    {
                        
                        // Skip characters that are not visible
                        if (!textInfo.characterInfo[ch].isVisible)
                            continue;

                        // Get the index of the material / sub text object used by this character.
                        int materialIndex = textInfo.characterInfo[ch].materialReferenceIndex;

                        // Get the index of the first vertex of this character.
                        int vertexIndex = textInfo.characterInfo[ch].vertexIndex;


                        // Get a reference to the vertices of the mesh
                        Vector3[] src_vertices = textInfo.meshInfo[materialIndex].vertices;


                        // Get the center of the character.
                        Vector3 charMidBasline = (src_vertices[vertexIndex + 0] + src_vertices[vertexIndex + 2]) / 2;



                        // Vertices 0 and 2 are opposite corners, so their midpoint is the quad's
                        // center. Moving the quad to the origin makes the scale act about that
                        // center.
                        copyOfVertices[materialIndex][vertexIndex + 0] = src_vertices[vertexIndex + 0] - charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 1] = src_vertices[vertexIndex + 1] - charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 2] = src_vertices[vertexIndex + 2] - charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 3] = src_vertices[vertexIndex + 3] - charMidBasline;


                        // Each character grows or shrinks by up to 5% on each pass.
                        float randomScale = Random.Range(0.95f, 1.05f);

                        // The translation of Vector3.one is applied as well. With scale 1.02, a
                        // corner at (10, 4, 0) becomes (11.2, 5.08, 1).
                        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.one, Quaternion.identity, Vector3.one * randomScale);

                        copyOfVertices[materialIndex][vertexIndex + 0] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 0]);
                        copyOfVertices[materialIndex][vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 1]);
                        copyOfVertices[materialIndex][vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 2]);
                        copyOfVertices[materialIndex][vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 3]);


                        copyOfVertices[materialIndex][vertexIndex + 0] += charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 1] += charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 2] += charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 3] += charMidBasline;


                        // Translate the character relative to the line center, apply rotation and then translate back to original position.

                        copyOfVertices[materialIndex][vertexIndex + 0] -= offset;
                        copyOfVertices[materialIndex][vertexIndex + 1] -= offset;
                        copyOfVertices[materialIndex][vertexIndex + 2] -= offset;
                        copyOfVertices[materialIndex][vertexIndex + 3] -= offset;

                        // This matrix also adds Vector3.one after the rotation.
                        matrix = Matrix4x4.TRS(Vector3.one, hrs, Vector3.one);

                        copyOfVertices[materialIndex][vertexIndex + 0] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 0]);
                        copyOfVertices[materialIndex][vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 1]);
                        copyOfVertices[materialIndex][vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 2]);
                        copyOfVertices[materialIndex][vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 3]);

                        copyOfVertices[materialIndex][vertexIndex + 0] += offset;
                        copyOfVertices[materialIndex][vertexIndex + 1] += offset;
                        copyOfVertices[materialIndex][vertexIndex + 2] += offset;
                        copyOfVertices[materialIndex][vertexIndex + 3] += offset;
                    }
                }


                // Upload the mesh with the revised information
                for (int i = 0; i < textInfo.meshInfo.Length; i++)
                {
                    TMP_MeshInfo meshInfo = textInfo.meshInfo[i];

                    // The copies are always rebuilt from the unmodified source vertices, so the
                    // shake never builds up from frame to frame.
                    meshInfo.mesh.vertices = copyOfVertices[i];
                    m_TextComponent.UpdateGeometry(meshInfo.mesh, i);
                }


                // Ten updates per second.
                yield return new WaitForSeconds(0.1f);
            }
        }

    }
}
