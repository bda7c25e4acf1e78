/*
 * Replaces the mesh of the attached Image with a regular polygon whose corners can be pulled in or
 * out one by one. ModifyMesh clears the Image's own vertices and places vertexCount corners evenly
 * around the pivot. It tints them with the Image color, joins them into triangles and passes the
 * corner positions to OnVertexChanged subscribers. SetLengthPercent stores a per-corner scale, and
 * SetVerticesDirty asks the Image to rebuild so that ModifyMesh runs again with it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[AddComponentMenu("UI/Effects/ImagePolygon")]
[RequireComponent(typeof(Image))]
public class ImagePolygon : BaseMeshEffect
{
	/// <summary>
	/// 邊數
	/// </summary>
	[SerializeField] private int vertexCount;
	/// <summary>
	/// 半長度
	/// </summary>
	[SerializeField] private float length;

    public event Action<Vector3[]> OnVertexChanged;

    private Vector3[] vertexs;

	/// <summary>
	/// Per-corner scale factors; ModifyMesh uses 1 for any corner the array does not reach.
	/// </summary>
	private float[] percent;

	private Image image;

    public override void ModifyMesh(VertexHelper vh)
    {
		// The return comes before vh.Clear, so an inactive effect or a corner count of zero or
		// less keeps the Image's own mesh.
		if (!IsActive() || vertexCount <= 0)
			return;

		vh.Clear();
		vertexs = new Vector3[vertexCount];
		float[] lengths = new float[vertexCount];
		for(int i = 0; i < lengths.Length; i++)
        {
            if (percent == null || i >= percent.Length)
                lengths[i] = 1;
            else
                lengths[i] = percent[i];
        }

		if (image == null)
			image = GetComponent<Image>();
		Color color = image.color;

		// 圖形頂點x,y座標
		float angle = 0;
        // 每個頂點的鄰角角度
        float per_angle = 360f / vertexCount;
        for (int i = 0; i < vertexCount; ++i)
        {
            // 頂點座標轉向量
            Vector3 quaternion = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
            // Corner i is the +X direction rotated about Z by i * 360 / vertexCount degrees; with
            // 4 corners, length 50 and scale 0.5 on corner 1, that corner lands at (0, 25).
            vertexs[i] = quaternion * length * lengths[i];
            vh.AddVert(vertexs[i], color, Vector2.zero);
            angle += per_angle;
        }
        // 繪製三角形
        int groupCount = vertexCount / 2;
        // Each pass joins corners that are offset apart in groups of three. For 6 corners the
        // first pass adds (0,1,2), (2,3,4) and (4,5,0), wrapping to corner 0, and the next pass,
        // with offset 2, adds (0,2,4) across the middle.
        int offset = 1;
        int lastNum = vertexCount;

        while (groupCount != 0)
        {
            for (int i = 0; i < groupCount; i++)
            {
                int index1 = i * (2 * offset);
                int index2 = index1 + offset;
                int index3 = index2 + offset;
                if (index3 >= vertexCount)
                    index3 = 0;
                vh.AddTriangle(index1, index2, index3);
            }
            lastNum = lastNum - groupCount;
            groupCount = lastNum / 2;
            offset += offset;
        }
        OnVertexChanged?.Invoke(vertexs);
    }

    public void SetLengthPercent(int index, float percent)
    {
		// A missing or short array is replaced by a new zeroed one, so scales set before the
		// replacement are lost; the Image still needs SetVerticesDirty to show the change.
		if(this.percent == null || this.percent.Length < vertexCount)
			this.percent = new float[vertexCount];
		this.percent[index] = percent;
	}
    
	public void SetVerticesDirty()
    {
		if (image == null)
			image = GetComponent<Image>();
		image.SetVerticesDirty();
	}
}
