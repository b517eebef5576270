/*
 * Lists camera tag names as an enum, and GetTagStr returns the member name as the tag string.
 */
namespace Torteria
{
    public class Tags
    {
        public enum Tag
        {
            MainCamera,
            EffectCamera2D,
            EffectCamera3D,
        }

        /// <summary>
        /// Tagを文字列化して取得
        /// </summary>
        public static string GetTagStr(Tag tag)
		{
			return tag.ToString();
		}
	}
}
