/*
 * Reads text assets from Resources. TryOpenFile wraps a found TextAsset's text in a StringReader
 * and returns null otherwise. OpenFile turns that null into an exception.
 */
using System;
using System.IO;
using UnityEngine;
using DRARITEC.Generic;

namespace DRARITEC.Unity
{
  public class ResourceReader : IFileReader
  {
    public TextReader OpenFile(string filename)
    {
      TextReader textReader = TryOpenFile(filename);

      if (textReader == null)
      {
        throw new Exception("Text Asset didn't load properly! " + filename);
      }

      return textReader;
    }

    public TextReader TryOpenFile(string filename)
    {
      TextAsset textAsset = Resources.Load(filename, typeof(TextAsset)) as TextAsset;
      return textAsset != null ? new StringReader(textAsset.text) : null;
    }
  }
}
