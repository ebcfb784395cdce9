/// <summary>
/// 表情，名字即spine里脸部附件的目录名（gender/face/N/表情/open）
/// </summary>
public enum FaceType
{
    normal,
    sad
}
