//パーツのカテゴリ（パーツボタンが持つ番号と同じ）
public enum partsCategory
{
    /// <summary>
    /// Casting a number outside 0 to 2 gives an unnamed value.
    /// </summary>
    bumper = 0,
    body = 1,
    shaft = 2
}
