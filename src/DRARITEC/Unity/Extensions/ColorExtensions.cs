using UnityEngine;

namespace DRARITEC.Unity.Extensions
{
  /// <summary>
  /// Extension set for Color probably not useful to anyone besides me lol
  /// </summary>
  public static class ColorExtensions
  {
    /// <summary>
    /// for maintaining color value but changing alpha a little easier
    /// some might call this abuse, but i dont care :D
    /// </summary>
    /// <param name="color">Original color</param>
    /// <param name="a">New alpha value</param>
    public static Color SetAlpha(this Color color, float a)
    {
      return new Color(color.r, color.g, color.b, a);
    }

    public static string ToStringHexRGB(this Color color)
    {
      Color32 c = color;
      return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
    }

    public static string ToStringHexARGB(this Color color)
    {
      Color32 c = color;
      return c.a.ToString("X2") + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
    }
  }
}
