using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Controla a janela de Gas na aba do Currency
/// </summary>
public class ButtonFuel : MonoBehaviour
{
    /// <summary>
    /// Referências as outras classes
    /// </summary>
	public GameObject litFuelPrefab;
	public GameObject fuelOffers;

    /// <summary>
    /// Inicial posição da escala em off e cor da gasolina
    /// </summary>
	Vector2 startLitPosition = new Vector2 (-72f, 29f);
	float litOffsetX = 26.4f;
	Color[] colors = { new Color (217/255f, 33/255f, 40/255f), // Red for first 3
												   new Color (217/255f, 33/255f, 40/255f),
											 	   new Color (217/255f, 33/255f, 40/255f),
					  							   new Color (244/255f, 116/255f, 33/255f),// orange for particular items 
					  							   new Color (244/255f, 116/255f, 33/255f),
						                           new Color (244/255f, 116/255f, 33/255f),
												   new Color (198/255f, 219/255f, 48/255f),// green
						                           new Color (198/255f, 219/255f, 48/255f),
                                                   new Color (51/255f, 217/255f, 55/255f),
                                                   new Color (51/255f, 217/255f, 55/255f)};
	RectTransform myTransform;

    /// <summary>
    /// Gerenciador de compras
    /// </summary>
    InAppManager iap; 

    /// <summary>
    /// Botão de assistir video
    /// </summary>
    GameObject watchVideoButton;

    /// <summary>
    /// Inicializa o script 
    /// </summary>
	void Start ()
    {
		iap = FindObjectOfType<InAppManager> ();
		myTransform = GetComponent<RectTransform>();
        watchVideoButton = transform.FindChild("ImageBuyFuel/ImagePanel/BtnWatchVideo").gameObject;

        UpdateFuel();
	}


    /// <summary>
    /// Abre e fecha o botão de assistir video
    /// </summary>
    /// <param name="opened"></param>
    public void openCloseBtn(bool opened)
    {
        if (watchVideoButton)
        {
            if (watchVideoButton.GetComponent<Button>())
            {
                if (!TGMediation.isReadyVideo())
                {
                    watchVideoButton.GetComponent<Button>().enabled = false;
                    watchVideoButton.GetComponent<Image>().color = new Color(0.2745f, 0.2745f, 0.2745f, 0.5f);
                }
                else
                {
                    watchVideoButton.GetComponent<Button>().enabled = true;
                    watchVideoButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                }
            }
        }
        else
        {
            watchVideoButton = transform.FindChild("ImageBuyFuel/ImagePanel/BtnWatchVideo").gameObject;
        }

        if (fuelOffers)
        {
            if (!opened)
            {
                fuelOffers.SetActive(true);
            }
            else if (opened)
            {
                fuelOffers.SetActive(false);
            }

        }
    }




    /// <summary>
    /// Carrega o vídeo reward
    /// </summary>
    public void rewarded()
	{
        TGMediation.ShowRewarded();
    }

    
    /// <summary>
    /// Botão de compra do combustivel
    /// </summary>
	public void buyFuel(){
		iap.StartPurchase ("fullgas");
	}
		
    /// <summary>
    /// Atualiza e preenche a quantidade de combustivel na tela
    /// </summary>
	public void UpdateFuel()
    {
        openCloseBtn(true);

        int currentFuel = PlayerPrefsHelper.GetFuel();

		for (int i = 0; i < currentFuel; i++) {
			GameObject newLit = Instantiate (litFuelPrefab);
			RectTransform newLitTransform = newLit.GetComponent<RectTransform> ();
			newLitTransform.SetParent (myTransform);
            newLitTransform.localScale = Vector3.one;
			newLitTransform.anchoredPosition = new Vector2 (startLitPosition.x + litOffsetX * i, startLitPosition.y);
			newLit.GetComponent<Image>().color = colors[i];

		}
	}
		
}
