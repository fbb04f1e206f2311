/*
 * Writes the `_CutProgress` float on the material that Mask.GetModifiedMaterial returns for the
 * Image's material. It polls `progress` from Start and every Update, writes only when the value
 * changed, and scales it by 1/999, so 999 gives 1.0 and -1 gives about -0.001.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Mask))]
[RequireComponent(typeof(Image))]
public class CustomMaskHelper : MonoBehaviour
{
	private Mask mask;
	[Range(-1, 1000)]
	public int progress = 0;
	/// <summary>
	/// Starts at -100, outside the -1..1000 inspector range, so the first ChangeValue always
	/// writes.
	/// </summary>
	protected int lastProgress = -100;
	protected Material material;

	void Start()
	{
		mask = GetComponent<Mask>();
		material = GetComponent<Image>().material;
		ChangeValue();
	}

	void OnValidate()
	{
	}

	protected void ChangeValue()
	{
		if (material != null && mask != null)
		{
			if (lastProgress != progress)
			{
				lastProgress = progress;
				mask.GetModifiedMaterial(material).SetFloat("_CutProgress", progress / 999f);
			}
		}
	}

	private void Update()
	{
		ChangeValue();
	}
}
