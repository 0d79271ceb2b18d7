using UnityEngine;
using UnityEngine.UI;

public class ActiveDebugMode : MonoBehaviour {
	public GameObject lunar; //objeto de Lunar Mobile Console (debug en dispositivos móviles)
	public GameObject disableButton; //botón para apagar lunar y activar la comprobación del código
	public GameObject codeButton; //botón para poner lunar como disable
	public GameObject godModeButton;
	public GameObject godModeButton_PauseCanvas;
	public GameObject TouchPressedNotifier;
	private bool lunarStatus; //variable de control del estado actual de lunar
	private int codeStatus; //si = codeLength -> Lunar = on
	/// <summary>
	/// Each entry must be 1 to 4 for IncrementStatus to match it.
	/// </summary>
	public int[] code = {1, 2, 1, 2, 3, 4, 1, 2, 3, 1, 4, 2, 3, 2, 4, 1}; //NO Tocar de aquí:
																			//izquierda = 1
																			//derecha = 2
																			//salto = 3
																			//agacharse = 4

	void Start()
	{
		// Makes the buttons match whatever state the console has in the scene.
		SetLunarStatus(lunar.activeSelf);
		codeStatus = 0;
	}

	//función que actualiza la variable de control y su estado en el inspector
	public void SetLunarStatus(bool state)
	{
		lunarStatus = state;
		lunar.SetActive(state);
		disableButton.SetActive(state);
		codeButton.SetActive(!state);
		godModeButton.SetActive(state);
		godModeButton_PauseCanvas.SetActive(state);

		// Actualizamos el color de los textos del botón godmode
		CheckGodModeStatus();

		TouchPressedNotifier.SetActive(state);
	}

	// Actualizamos el color de los textos del botón godmode
	public void CheckGodModeStatus()
	{
		// Needs an object tagged MainCamera; it returns early only when that object has no
		// GlobalController.
		GlobalController gc = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GlobalController>();
		if (gc == null) return;

		Text godModeButtonLabel = null;
		Image godModeButtonLabelOutline = null;
		Text godModeButtonLabel_PauseCanvas = null;
		// If several children match, the last one wins.
		foreach (Transform child in godModeButton.transform)
		{
			if (child.name.Contains("Text"))
			{
				godModeButtonLabel = child.GetComponent<Text>();
			}
			else if (child.name.Contains("Image"))
			{
				godModeButtonLabelOutline = child.GetComponent<Image>();
			}
		}
		foreach (Transform child in godModeButton_PauseCanvas.transform)
		{
			if (child.name.Contains("Text"))
			{
				godModeButtonLabel_PauseCanvas = child.GetComponent<Text>();
			}
		}

		if (gc.IsGodMode())
		{
			godModeButtonLabel.color = godModeButtonLabelOutline.color = Color.grey;
			godModeButtonLabel_PauseCanvas.color = Color.grey;
		}
		else
		{
			godModeButtonLabel.color = godModeButtonLabelOutline.color = Color.white;
			godModeButtonLabel_PauseCanvas.color = new Color32(255, 166, 39, 255);
		}
	}

	public void IncrementStatus(int button)
	{
		if (code[codeStatus] == button)
		{
			codeStatus++;
			// Any wrong input resets progress to zero and is not counted as a new start. After 1,
			// 2, 1, pressing 1 leaves progress at 0, not 1.
			if (codeStatus == code.Length)
			{
				// Reset so the sequence can be entered again.
				codeStatus = 0;
				SetLunarStatus(true);
			}
		}
		else
		{
			codeStatus = 0;
		}
	}
}
