/*
 * Draws a filled five-axis radar polygon as a UI mesh. UpdateData stores five scores and calls
 * refresh, which scales each axis marker's position into vertexes and marks the graphic dirty, so
 * OnPopulateMesh rebuilds a triangle fan around the local origin.
 */
using UnityEngine;
using UnityEngine.UI;

public class RadarChart : UnityEngine.UI.Graphic
{

    //五个方向最大点
    public RectTransform[] maxPoints;

    //五边形里的每个点
    private float[] maxValue = { 100f, 100f, 100f, 100f, 100f };

    //五边形里的每个点
    private float[] minValue = { 5f, 5f, 5f, 5f, 5f };

    public int[] valueList;

    //五边形里的每个点
    private float[] values = new float[5];

    private Vector3[] vertexes = new Vector3[5];

    // Use this for initialization
    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// 向外提供更新数据的接口（刺杀，偷袭，控制，保护，后期）
    /// </summary>
    public void UpdateData(float assassinate, float poke, float control, float protect, float late)
    {
        values[0] = assassinate;
        values[1] = poke;
        values[2] = control;
        values[3] = protect;
        values[4] = late;
        refresh();
    }

    /// <summary>
    /// 向外提供更新数据的接口（数组）
    /// </summary>
    public void UpdateData(float[] values)
    {
        // Holds the caller's array itself, not a copy, so later changes to it appear at the next
        // refresh.
        this.values = values;
        refresh();
    }

    public void refresh()
    {
        //计算出5个点
        for (int i = 0; i < maxPoints.Length; i++)
        {
            // Maps a 0–100 score onto 5%–100% of the marker distance: percent = 0.05 + 95*v/10000,
            // so 0 gives 0.05, 50 gives 0.525 and 100 gives 1.0.
            float percent = minValue[i] / 100 + (maxValue[i] - minValue[i]) * values[i] / 10000;
            vertexes[i] = maxPoints[i].anchoredPosition * percent;
        }
        SetAllDirty();
    }


    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();

        //添加5个点
        vh.AddVert(vertexes[0], new Color32(0, 255, 0, 120), Vector2.zero);
        vh.AddVert(vertexes[1], new Color32(0, 255, 0, 120), Vector2.zero);
        vh.AddVert(vertexes[2], new Color32(0, 255, 0, 120), Vector2.zero);
        vh.AddVert(vertexes[3], new Color32(0, 255, 0, 120), Vector2.zero);
        vh.AddVert(vertexes[4], new Color32(0, 255, 0, 120), Vector2.zero);
        // Index 5 is the chart centre, shared by all five triangles.
        vh.AddVert(Vector3.zero, new Color32(0, 255, 0, 120), Vector2.zero);

        //添加5个三角形
        vh.AddTriangle(0, 1, 5);
        vh.AddTriangle(1, 2, 5);
        vh.AddTriangle(2, 3, 5);
        vh.AddTriangle(3, 4, 5);
        vh.AddTriangle(4, 0, 5);
    }
}
