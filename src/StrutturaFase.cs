using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds one section as a fixed-length array of prefabs, then hands them out in order through
/// GetPrefabToSpawn until AllPrefabSpawned is true.
/// </summary>
public class StrutturaFase : MonoBehaviour
{
	[Tooltip("Elenco dei possibili prefab per la fase corrente.")]
	public GameObject[] prefab;
	[Tooltip("Numero di prefab da generare nella fase corrente.")]
	public int quantitaPrefabSpawnati;
	[Tooltip("Numero massimo di volte che si puó generare lo stesso prefab (non possono comunque essere consecutivi).")]
	public int maxRipetizioni;
	[Tooltip("Fase da cui scegliere i prefab esterni (speciali).")]
	public StrutturaFase prefabAltraFase;
	/// <summary>
	/// Cumulative thresholds: with {10, 40} a roll of 0..10 picks zero external prefabs and 11..40
	/// picks one; a roll above the last entry leaves the count at zero.
	/// </summary>
	[Tooltip("La posizione (del numero) nell'array indica il numero di prefab da generare dalla fase esterna (es. v[2]->2 prefab). Il contenuto dell'array indica con quale probabilitá quell'indice (cioé il numero di prefab) puó essere selezionato (es. v[2]=30 -> 30% di probabilitá di generare due prefab). I valori interni in realtá indicano il range massimo, ed il minimo é definito dal valore precedente (es. { v[1]=40 e v[0]=10 } -> {P(0) = v[0]-0 = 10-0 = 10% e P(1) = v[1]-v[0] = 40-10 = 30%}.")]
	public int[] percentualeQuantitaPrefabAltraFase;
	[Tooltip("Rispettivamente tempo minimo e massimo ogni cui deve essere generato un prefab.")]
	public float[] spawnTime;

	public float[] spawnDistance;
	private GameObject[] prefabGenerati;
	private int[] nUsedValues;
	private int prefabIndexToSpawn;

	[Header("RANGE CONTROL")]
	[Tooltip("valore minimo che l'intervallo puó assumere.")]
	public long rangeMin;
	[Tooltip("valore massimo che l'intervallo puó assumere.")]
	public long rangeMax;
	private long rangePosition;
	private long tempRangePosition;
	public bool printGeneratedPrefabs;
	public int maxSameSide;
	private int sameSide;
	private string temp;
	#region Start and update methods
	// Start vars
	void Start()
	{
		// Sized once here, so changing quantitaPrefabSpawnati after Start has no effect on the
		// section length.
		prefabGenerati = new GameObject[quantitaPrefabSpawnati];
		nUsedValues = new int[prefab.Length];

		ResetFase();
	}
	#endregion

	#region Getter and boolean methods

	public GameObject GetPrefabToSpawn()
	{
		// No bounds check: callers must test AllPrefabSpawned first, or this reads past the end.
		return prefabGenerati[prefabIndexToSpawn++];
	}
	public bool AllPrefabSpawned()
	{
		return prefabIndexToSpawn == prefabGenerati.Length;
	}
	public bool NoPrefabSpawned()
	{
		return prefabIndexToSpawn == 0;
	}
	/// <summary>
	/// True when every child named "Ostacolo" scores, and also when there are none.
	/// </summary>
	public bool IsPrefabCompletelyCorrect(GameObject prefab)
	{
		var transforms = prefab.GetComponentsInChildren<Transform>();
		var ostacoliInScena = 0;
		var risolviOstacolo = 0;

		foreach (var childs in transforms)
		{
			if(childs.name.Contains("Ostacolo"))
			{
				ostacoliInScena++;
				if(MakesPoint(childs))
				{
					risolviOstacolo++;
				}
			}
		}
		
		if(risolviOstacolo == ostacoliInScena)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Works on a copy of rangePosition so a rejected candidate leaves the running balance
	/// untouched; nRandomInt commits the copy only after acceptance.
	/// </summary>
	public bool RangeControlPassed(GameObject prefab)
	{
		tempRangePosition = rangePosition;
		var transforms = prefab.GetComponentsInChildren<Transform>();
		// Obstacles are walked bottom to top so the balance is checked in the order the player
		// meets them.
		transforms = (from child in transforms orderby child.position.y select child).ToArray();
		temp = prefab.name;
		foreach (var target in transforms)
		{
			if(target.name.Contains("Ostacolo"))
			{
				if(MakesPoint(target))
				{
					tempRangePosition++;
				}
				else
				{
					tempRangePosition--;
				}

				temp += $" {target} RANGE POSITION: {tempRangePosition} || ";

				// Fails as soon as any intermediate balance leaves the range, not just the final
				// one.
				if(tempRangePosition < rangeMin || tempRangePosition > rangeMax)
				{
					return false;
				}
			}		
		}
		return true;
	}
	/// <summary>
	/// An obstacle scores when a red one sits left of centre or a blue one right of centre; x
	/// exactly 0 never scores.
	/// </summary>
	public bool MakesPoint(Transform prefab)
	{
		if((prefab.name.Contains("Rosso") && prefab.position.x < 0) || (prefab.name.Contains("Blu") && prefab.position.x > 0))
			return true;

		return false;
	}
	#endregion

	#region eneratePrefabInPosition methods
	public void GeneraFase()
	{
		if(prefabAltraFase != null)
		{

			int randomNumOFabAltraFase = 0;
			// Range(0, 100) yields 0..99, so thresholds are compared against that span.
			int randomNum = UnityEngine.Random.Range(0, 100);

			for (int j = 0; j < percentualeQuantitaPrefabAltraFase.Length; j++)
			{
				if(randomNum <= percentualeQuantitaPrefabAltraFase[j] )
				{
					randomNumOFabAltraFase = j;
					break;
				}
			}

			int indexPrefabAltraFaseInCurrentPhase = -1;
			// Places the external prefabs first in random free slots; the local pass below only
			// fills slots still null.
			for (int j = randomNumOFabAltraFase; j > 0; j--)
			{
				// Runs only on the first iteration, so the other phase's unique picks are reset
				// once per section, not per prefab.
				if(indexPrefabAltraFaseInCurrentPhase < 0) // Resetto i numeri unici sulla fase esterna per non ottenere valori mai usati
				{
					prefabAltraFase.usedValues.Clear();
				}

				// Estrai prima l'indice del vettore usato ad hoc per il prefab esterno
				do
				{
					// Loops forever if the external count reaches quantitaPrefabSpawnati with
					// every slot filled.
					indexPrefabAltraFaseInCurrentPhase = UnityEngine.Random.Range(0, quantitaPrefabSpawnati);
				}
				while (prefabGenerati[indexPrefabAltraFaseInCurrentPhase] != null);

				// Aggiunge il prefab all'array
				prefabGenerati[indexPrefabAltraFaseInCurrentPhase] = prefabAltraFase.GeneraPrefabAltraFase();
			}
		}

		AzzeraArray(nUsedValues);

		int i = 0;
		usedValues.Clear();
		for (; i < quantitaPrefabSpawnati; i++)
		{
			if(prefabGenerati[i] == null)
			{
				if(i == 0) // Se é il primo prefab generato passa null come precedente
				{
					prefabGenerati[i] = prefab[nRandomInt(0, prefab.Length, null)];
				}
				else
				{
					// The previous slot may hold an external prefab, which still counts for the
					// repeat and side rules.
					prefabGenerati[i] = prefab[nRandomInt(0, prefab.Length, prefabGenerati[i-1])];
				}
			}
		}

		if(printGeneratedPrefabs)
		{
			StampaArray(prefabGenerati, "PREFAB DA GENERARE: " + transform.name);
		}
	}

	public float DistanceToSpawn()
	{
		return UnityEngine.Random.Range(spawnDistance[0], spawnDistance[1]);
	}

	public float TimeToSpawn()
	{
		return UnityEngine.Random.Range(spawnTime[0], spawnTime[1]);
	}

	public GameObject GeneraPrefabAltraFase()
	{
		return prefab[UniqueRandomInt(0, prefab.Length)];
	}
	#endregion

	#region Support Methods

	/// <summary>
	/// The side is the name prefix before the first underscore, e.g. "BOTH_x" gives "BOTH".
	/// </summary>
	private string SideOfPrefab (GameObject obj)
	{
		return obj.name.Split('_')[0];
	}
	/// <summary>
	/// Mutates sameSide as a side effect, so it is asked last, once a candidate has passed the other
	/// rules.
	/// </summary>
	private bool PrevIsSameSide(GameObject prev, GameObject next)
	{
		// If the next is both, it returns false else it makes the calculation
		if(SideOfPrefab(next).Equals("BOTH")) 
		{
			sameSide = 1; // this is for the next check where we take the previous generated prefab, and check with the current one.
			return false;
		}
		
		// If previous prefab is of the same side, then it sees how many times a prefab has spawned on that side. If it exceeds the maxSameSide, then it returns true saying that the previous side was the same
		if(SideOfPrefab(prev).Equals(SideOfPrefab(next))) 
		{
			if(sameSide >= maxSameSide)
			{
				return true;
			}

			// If smaller than maxSameSide it increments the var
			sameSide++;
		}
		else
		{
			// If previous prefab isn't of the same side, then it forces the var to 1 so that in the next check it can enter the first if.
			sameSide = 1;
		}
		return false;
	}
    public int nRandomInt (int min, int max, GameObject valPrec)
    {
        int randomIndex = UnityEngine.Random.Range(min, max);
		// Retries until a candidate passes all rules; if none can, this never terminates. Note a
		// count equal to maxRipetizioni still passes, allowing maxRipetizioni + 1 uses.
		while (nUsedValues[randomIndex] > maxRipetizioni || prefab[randomIndex].Equals(valPrec) || !RangeControlPassed(prefab[randomIndex]) || (valPrec != null && PrevIsSameSide(valPrec, prefab[randomIndex])))
            randomIndex = UnityEngine.Random.Range(min, max);
		
		// Commits the balance computed by the final successful RangeControlPassed call.
		rangePosition = tempRangePosition;
        nUsedValues[randomIndex]++;

        return randomIndex;
    }

	public List<int> usedValues = new List<int>();
	public int UniqueRandomInt(int min, int max)
	{
		int randomIndex = UnityEngine.Random.Range(min,max);
		// Spins forever once every index in [min, max) has been used without a Clear.
		while(usedValues.Contains(randomIndex))
		{
			randomIndex = UnityEngine.Random.Range(min,max);
		}
		usedValues.Add (randomIndex);

		return randomIndex;
	}
	
    public void AzzeraArray(int[] v)
    {
        for (int i = 0; i < v.Length; i++)
        {
            v[i] = 0;
        }
    }

    public void SvuotaArray(GameObject[] v)
    {
        for (int i = 0; i < v.Length; i++)
        {
            v[i] = null;
        }
    }

    public void StampaArray(GameObject[] v, string mex)
    {
        string printArray = string.Empty;
        for (int i = 0; i < v.Length; i++)
        {
            if(v[i] != null)
                printArray+=($" - v[{i}]={v[i].name}");
            else printArray+=($" - v[{i}]=NULL");
        }
    }

    /// <summary>
    /// Start passes the default, so arrays are cleared there too; fromStart true skips clearing.
    /// </summary>
    public void ResetFase(bool fromStart = false)
    {
		usedValues.Clear();
		sameSide = 1;

		if (!fromStart)
		{
			SvuotaArray(prefabGenerati);
			AzzeraArray(nUsedValues);
		}
		rangePosition = 0;
		prefabIndexToSpawn = 0;
		// Reseeds the shared Unity RNG from the current millisecond, so only 1000 seeds are
		// possible and other random users are affected.
		UnityEngine.Random.InitState((DateTime.Now.Millisecond));
    }
	#endregion
}
