namespace Lorrorio.Core {
using System.Collections.Generic;
using UnityEngine;

public struct WeightedValue<T> {
	public float Weight;
	public T Value;
}

public static class WeightedValue {
	public static WeightedValue<T> Create<T>(float weight, T value) {
		return new WeightedValue<T> { Weight = weight, Value = value };
	}

	/// <summary>
	/// Picks a value with a chance proportional to its weight (negative weights count as 0). An
	/// empty list gives default; all-zero weights give the last value.
	/// </summary>
	public static T ChooseByWeight<T>(List<WeightedValue<T>> values) {
		if (values.Count == 0) {
			return default(T);
		}

		float total = 0f;
		for (int i = 0; i < values.Count; i++) {
			total += Mathf.Max(0f, values[i].Weight);
		}

		float pick = Random.Range(0f, total);
		for (int i = 0; i < values.Count; i++) {
			float weight = Mathf.Max(0f, values[i].Weight);
			if (pick < weight) {
				return values[i].Value;
			}
			pick -= weight;
		}
		return values[values.Count - 1].Value;
	}
}
}
