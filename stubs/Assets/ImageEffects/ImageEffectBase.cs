/*
 * Stands in for ImageEffectBase of Unity's standard image effects: the base of a camera effect,
 * giving it a material made from its shader. Nothing is rendered here.
 */
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;

	private Material m_Material;

	protected Material material
	{
		get
		{
			if (m_Material == null)
				m_Material = new Material(shader);
			return m_Material;
		}
	}
}
