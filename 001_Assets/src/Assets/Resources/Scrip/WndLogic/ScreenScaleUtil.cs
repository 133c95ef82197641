/*
 * Scales IMGUI drawing from a virtual layout, 800x480 by default, to the real screen. The
 * ScaleType and ScreenSize setters rebuild the cached matrix and rate only when the value changes,
 * while Update rebuilds them every time it is called, which picks up a changed Screen size.
 * BeginScreenScale saves GUI.matrix and multiplies in the scale, and EndScreenScale restores it.
 * Only one saved level is kept, so a nested Begin is ignored until the matching End.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public enum ScreenScaleType
{
    /// <summary>
    /// 不缩放
    /// </summary>
    None,
    /// <summary>
    /// 适配屏幕
    /// </summary>
    Fit,
    /// <summary>
    /// 充满屏幕
    /// </summary>
    Full
}
/// <summary>
/// 屏幕缩放工具
/// </summary>
public static class ScreenScaleUtil
{
    private static Matrix4x4 scaleMatrix = Matrix4x4.identity;
    private static ScreenScaleType scaleType = ScreenScaleType.None;
    private static Vector2 screenSize = new Vector2(800f, 480f);
    private static float scaleRate = 1f;
    /// <summary>
    /// Stack of saved GUI matrices. Begin pushes only when it is empty, so it holds at most one
    /// entry.
    /// </summary>
    private static List<Matrix4x4> lstMats = new List<Matrix4x4>();

    /// <summary>
    /// Assigning Fit runs the setter, which builds the first matrix because the field starts at
    /// None.
    /// </summary>
    static ScreenScaleUtil()
    {
        ScaleType = ScreenScaleType.Fit;
    }

    /// <summary>
    /// 获取矩阵只读属性
    /// </summary>
    public static Matrix4x4 ScaleMatrix
    {
        get { return scaleMatrix; }
    }

    /// <summary>
    /// 缩放类型属性
    /// </summary>
    public static ScreenScaleType ScaleType
    {
        get { return scaleType; }
        set
        {
            if (value != scaleType)
            {
                scaleType = value;
                scaleMatrix = GetScreenScaleMatrix(screenSize, scaleType, out scaleRate);
            }
        }
    }

    /// <summary>
    /// 屏幕大小属性
    /// </summary>
    public static Vector2 ScreenSize
    {
        get { return screenSize; }
        set
        {
            if (value != screenSize)
            {
                screenSize = value;
                scaleMatrix = GetScreenScaleMatrix(screenSize, scaleType, out scaleRate);
            }
        }
    }

    /// <summary>
    /// 缩放比例属性
    /// </summary>
    public static float ScaleRate
    {
        get { return scaleRate; }
    }

    /// <summary>
    /// 更新
    /// </summary>
    public static void Update()
    {
        scaleMatrix = GetScreenScaleMatrix(screenSize, scaleType, out scaleRate);
    }

    /// <summary>
    /// 获取缩放矩阵
    /// </summary>
    /// <param name="screenSize">屏幕大小</param>
    /// <param name="scaleType">缩放类型</param>
    /// <returns>当前缩放矩阵</returns>
    public static Matrix4x4 GetScreenScaleMatrix(Vector2 screenSize, ScreenScaleType scaleType)
    {
        float rate;
        return GetScreenScaleMatrix(screenSize, scaleType, out rate);
    }

    /// <summary>
    /// 获取缩放矩阵
    /// </summary>
    /// <param name="screenSize">屏幕大小</param>
    /// <param name="scaleType">缩放类型</param>
    /// <param name="rate">缩放比例</param>
    /// <returns>缩放矩阵</returns>
    public static Matrix4x4 GetScreenScaleMatrix(Vector2 screenSize, ScreenScaleType scaleType, out float rate)
    {
        // With None, rate stays 1 and the identity matrix is used.
        rate = 1f;

        Matrix4x4 matrix;
        if (scaleType == ScreenScaleType.None)
            matrix = Matrix4x4.identity;
        else
        {
            // Compares aspect ratios. For example, 1280x720 against 800x480: 1.78 is not below
            // 1.67, so Fit uses 720/480 = 1.5 and Full uses 1280/800 = 1.6. Fit keeps the whole
            // layout visible; Full fills the screen and lets one axis overflow.
            if ((float)Screen.width / (float)Screen.height < (screenSize.x / screenSize.y))
            {
                if (scaleType == ScreenScaleType.Fit)
                    rate = (float)Screen.width / screenSize.x;
                else if (scaleType == ScreenScaleType.Full)
                    rate = (float)Screen.height / screenSize.y;
            }
            else
            {
                if (scaleType == ScreenScaleType.Fit)
                    rate = (float)Screen.height / screenSize.y;
                else if (scaleType == ScreenScaleType.Full)
                    rate = (float)Screen.width / screenSize.x;
            }

            // The translation centres the scaled layout. With Fit at 1.5, x = (1280 - 1200)/2 = 40
            // and y = 0; Full at 1.6 gives y = (720 - 768)/2 = -24.
            matrix = Matrix4x4.TRS(new Vector3((Screen.width - screenSize.x * rate) / 2f, (Screen.height - screenSize.y * rate) / 2f, 0f),
                                   Quaternion.identity, new Vector3(rate, rate, 1f));
        }

        return matrix;
    }

    /// <summary>
    /// 开始窗口缩放
    /// </summary>
    public static void BeginScreenScale()
    {
        // Returns without saving when a scale is already active, so the saved matrix is not
        // overwritten.
        if (lstMats.Count > 0)
            return;
        lstMats.Add(GUI.matrix);
        GUI.matrix *= ScaleMatrix;
    }

    /// <summary>
    /// 开始窗口缩放
    /// </summary>
    /// <param name="scaleType">缩放类型</param>
    public static void BeginScreenScale(ScreenScaleType scaleType)
    {
        if (lstMats.Count > 0)
            return;
        lstMats.Add(GUI.matrix);
        // Builds a matrix for the given type without changing the cached ScaleType or ScaleRate.
        GUI.matrix *= GetScreenScaleMatrix(screenSize, scaleType);
    }

    /// <summary>
    /// 结束窗口缩放
    /// </summary>
    public static void EndScreenScale()
    {
        // Does nothing when no Begin is active; otherwise it restores the matrix saved by Begin
        // and empties the stack.
        if (lstMats.Count <= 0)
            return;
        GUI.matrix = lstMats[lstMats.Count - 1];
        lstMats.RemoveAt(lstMats.Count - 1);
    }
}
