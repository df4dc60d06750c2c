// Stand-in for 2D Toolkit (tk2d): a sprite's colour and name, a text mesh's text.
using UnityEngine;

public class tk2dSprite : Component
{
	public Color color;
	public string spriteName;

	public void SetSprite(string name) => spriteName = name;
}

public class tk2dTextMesh : Component
{
	public string text;

	public void Commit()
	{
	}
}
