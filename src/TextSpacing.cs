/*
 * A mesh effect for a Text component that spreads the characters in each row apart. It splits the
 * text on newlines and builds one Line per row, giving each character six vertices. It then shifts
 * each character after the first in a row to the right by _textSpacing times that character's
 * position in the row. Each shifted vertex is written to the copied triangle stream and to the
 * matching quad vertex in the VertexHelper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Line {
    
    /// <summary>
    /// Each character takes two triangles, which is six stream vertices, so start 0 with length 3
    /// gives vertices 0 to 17.
    /// </summary>
    public Line(int startVertexIndex, int length){
        _startVertexIndex = startVertexIndex;
        _endVertexIndex = length * 6 - 1 + startVertexIndex;
        _vertexCount = length * 6;
    }

    private int _startVertexIndex;
    public int StartVertexIndex {
        get { return _startVertexIndex; }
    }

    private int _endVertexIndex;
    public int EndVertexIndex {
        get { return _endVertexIndex; }
    }

    private int _vertexCount;
    public int VertexCount{
        get { return _vertexCount; }
    }
    
}

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect {

    public float _textSpacing = 1;

    public override void ModifyMesh (VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }
        Text text = GetComponent<Text>();
        if (text == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }

        List<UIVertex> vertices = new List<UIVertex>();
        vh.GetUIVertexStream(vertices);
        string[] textFormatted = text.text.Split('\n');
        Line[] lines = new Line[textFormatted.Length];
        for (int i = 0; i < lines.Length; i++)
        {
            if (i == 0){
                // Every row but the last adds 1 to count the newline's quad. For "ab\ncd", row 0
                // covers vertices 0 to 17 and row 1 covers 18 to 29.
                lines[i] = new Line(0, textFormatted[i].Length +1);
            }
            else if (i > 0 && i < lines.Length - 1){
                lines[i] = new Line(lines[i-1].EndVertexIndex + 1, textFormatted[i].Length +1);
            }
            else{
                lines[i] = new Line(lines[i-1].EndVertexIndex + 1, textFormatted[i].Length);
            }
        }
        for (int k = 0; k < lines.Length; k++)
        {
            // Starting at +6 leaves the first character in place. (i - start) / 6 uses integer
            // division, so the second character moves by one spacing and the third by two.
            for (int i = lines[k].StartVertexIndex + 6; i <= lines[k].EndVertexIndex; i ++)
            {
                // Skips indices past the generated vertices when the computed rows run longer than
                // the mesh.
                if (i < 0 || i >= vertices.Count)
                {
                    continue;
                }

                UIVertex uiVertex = vertices[i];
                uiVertex.position += new Vector3(_textSpacing * ((i - lines[k].StartVertexIndex) / 6) , 0, 0);
                vertices[i] = uiVertex;
                // Each quad appears in the stream as v0, v1, v2, v2, v3, v0. Stream positions 0 to
                // 2 map to quad vertices 0 to 2, and position 4 maps to vertex 3. Positions 3 and
                // 5 are duplicates and need no write.
                if ((i % 6) <= 2){
                    vh.SetUIVertex(uiVertex, ((i / 6) * 4 + i % 6));
                }
                if ((i % 6) == 4){
                    vh.SetUIVertex(uiVertex, ((i / 6) * 4 + i % 6) - 1);
                }

            }
        }
    }
}
