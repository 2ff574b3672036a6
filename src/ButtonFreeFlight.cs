/*
 * Slides the cities panel and the free-flight panel in and out of view as a two-step animation
 * driven by a small state machine. OnClick only acts in one of the two resting states: it records
 * target positions and switches to a move state. Update then runs one movement step per frame for
 * that state. Each step moves the RectTransforms with MoveTowards, and once all of them arrive it
 * swaps the containers and the sprite, sets the next targets and chains into the following state:
 * MissionsVisible, MoveCityUp, MoveFreeFlightDown, FreeFlightVisible, MoveFreeFlightUp,
 * MoveCityDown, then back to MissionsVisible. Start must run before OnClick, since it looks up
 * every reference the moves use.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Controla o botão site do Free Flight
/// </summary>
public class ButtonFreeFlight : MonoBehaviour
{
    /// <summary>
    /// Sprite para o botão fly free
    /// </summary>
    public Sprite freeFlightImage;

    /// <summary>
    /// Sprite para o botão voltar para missões
    /// </summary>
    public Sprite backToMissionsImage;

    /// <summary>
    /// Estado das telas atual para saber o que fazer no Update
    /// </summary>
    [HideInInspector]
    public FreeFlightState currentState;

    //Refêrencia RectTransform dos componentes utilizados
    RectTransform[] citiesTransforms;
    RectTransform myTransform;
    RectTransform freeFlightTransform;

    //Pontos finais que ele terá que andar ao apertar o botão
    Vector2[] citiesFinalPoints;
    Vector2 myFinalPoint;
    Vector2 freeFlightFinalPoint;

    //Referencia containers
    GameObject citiesContainer;
    GameObject freeFlightContainer;

    /// <summary>
    /// Set by OnClick and cleared only when the second phase of a sequence ends, so clicks made
    /// while the panels are moving are ignored.
    /// </summary>
    bool clicked = false;
    Image myImage;
    /// <summary>
    /// The button's resting y, captured in Start; both second phases send the button back here
    /// after its first move.
    /// </summary>
    float originalPosition;

    MenuController menuController;

    /// <summary>
    /// Remembers whether imageCityPlus was active before it is hidden, so MoveFreeFlightUp can
    /// restore it to the same state.
    /// </summary>
    bool previousPlusState;

    /// <summary>
    /// Distance in anchored units per second; at 60 frames per second each step moves about 75
    /// units.
    /// </summary>
    float menuMovementSpeed = 4500f;

    
    /// <summary>
    /// Inits the script variables
    /// </summary>
    void Start ()
    {
        myTransform = GetComponent<RectTransform>();

        citiesContainer = GameObject.Find("CitiesContainer");
        menuController = FindObjectOfType<MenuController>();

        freeFlightContainer = GameObject.Find("FreeFlightContainer");
        freeFlightTransform = freeFlightContainer.GetComponent<RectTransform>();

        // Index 0 is the cities container and index 1 is the plus image; citiesFinalPoints is
        // built with the same order and length, and the loops pair them by index.
        citiesTransforms = new RectTransform[2] 
        {
            citiesContainer.GetComponent<RectTransform>(),
            menuController.imageCityPlus.GetComponent<RectTransform>()
		};

        myImage = GetComponent<Image>();

        clicked = false;
        currentState = FreeFlightState.MissionsVisible;

        originalPosition = myTransform.anchoredPosition.y;
    }



    /// <summary>
    /// Ao clicar no botão Fly Free fechar as cidades e abrir o sub menu de compra das aeronaves
    /// </summary>
    public void OnClick()
    {
        if (!clicked && currentState == FreeFlightState.MissionsVisible)
        {
            // Mirrors the button's y and adds its height, e.g. y = -100 with height 80 gives a
            // target y of 180; x is kept, so only vertical motion happens.
            myFinalPoint = new Vector2(myTransform.anchoredPosition.x, myTransform.anchoredPosition.y * -1 + myTransform.sizeDelta.y);
            // Each cities element is sent to a y equal to its own height, keeping its current x.
            citiesFinalPoints = new Vector2[2] { new Vector2(citiesTransforms[0].anchoredPosition.x, citiesTransforms[0].sizeDelta.y),
                                                 new Vector2(citiesTransforms[1].anchoredPosition.x, citiesTransforms[1].sizeDelta.y)};
            currentState = FreeFlightState.MoveCityUp;
            clicked = true;
        }

        else if (!clicked && currentState == FreeFlightState.FreeFlightVisible)
        {
            // Same button target as on the missions side, used while the free-flight panel goes
            // back up.
            myFinalPoint = new Vector2(myTransform.anchoredPosition.x, myTransform.anchoredPosition.y * -1 + myTransform.sizeDelta.y);
            // The free-flight panel is moved up to a y equal to its own height.
            freeFlightFinalPoint = new Vector2(freeFlightTransform.anchoredPosition.x, freeFlightTransform.sizeDelta.y);
            currentState = FreeFlightState.MoveFreeFlightUp;
            clicked = true;
        }
    }
    

    /// <summary>
    /// Movimentação para os estados
    /// </summary>
    public void Update()
    {
        // Nothing happens in the two resting states; movement runs only while a move state is set.
        switch (currentState)
        {
            case FreeFlightState.MoveCityUp:
                MoveCityUp();
                break;
            case FreeFlightState.MoveFreeFlightDown:
                MoveFreeFlightDown();
                break;
            case FreeFlightState.MoveFreeFlightUp:
                MoveFreeFlightUp();
                break;
            case FreeFlightState.MoveCityDown:
                MoveCityDown();
                break;
        }
    }

    /// <summary>
    /// Movimenta as cidades pra cima
    /// </summary>
    void MoveCityUp()
    {
        bool stillMoving = false;

        // Within 0.1 on y the position is snapped exactly to the target, so the arrival check
        // passes on the next frame instead of hovering just short of it.
        if(Mathf.Abs(myTransform.anchoredPosition.y - myFinalPoint.y) < 0.1f)
        {
            myTransform.anchoredPosition = myFinalPoint;
        }
        else
        {
            myTransform.anchoredPosition = Vector2.MoveTowards(myTransform.anchoredPosition, myFinalPoint, menuMovementSpeed * Time.deltaTime);
            stillMoving = true;
        }

        // stillMoving becomes true if any element has not yet reached its target this frame, so
        // the phase ends only when the button and both cities elements have all arrived.
        for (int i = 0; i < citiesTransforms.Length; i++)
        {
            if (Mathf.Abs(citiesTransforms[i].anchoredPosition.y - citiesFinalPoints[i].y) < 0.1f)
            {
                citiesTransforms[i].anchoredPosition = citiesFinalPoints[i];
            }
            else
            {
                citiesTransforms[i].anchoredPosition = Vector2.MoveTowards(citiesTransforms[i].anchoredPosition, citiesFinalPoints[i], menuMovementSpeed * Time.deltaTime);
                stillMoving = true;
            }
        }

        // The containers, the plus image and the sprite are only switched once nothing moved this
        // frame.
        if (!stillMoving)
        {
            currentState = FreeFlightState.MoveFreeFlightDown;
            citiesContainer.SetActive(false);

            //Esconde o botão de trocar seleção entre cidade e aeronave o deixa como estava antes
            previousPlusState = menuController.imageCityPlus.activeInHierarchy;
            // previousPlusState is read on the line above before this hides the image; reversing
            // the two would always store false.
            menuController.imageCityPlus.SetActive(false);

            freeFlightContainer.SetActive(true);

            //Troca a imagem do botão
            myImage.sprite = backToMissionsImage;

            // Sets up the second phase: the button returns to its starting y and the free-flight
            // panel slides to the anchored origin.
            myFinalPoint.y = originalPosition;
            freeFlightFinalPoint = new Vector2(0f, 0f);
        }

    }
    /// <summary>
    /// Movimenta o Free Flight pra baixo
    /// </summary>
    void MoveFreeFlightDown()
    {
        bool stillMoving = false;

        if (Mathf.Abs(myTransform.anchoredPosition.y - myFinalPoint.y) < 0.1f)
        {
            myTransform.anchoredPosition = myFinalPoint;
        }
        else
        {
            myTransform.anchoredPosition = Vector2.MoveTowards(myTransform.anchoredPosition, myFinalPoint, menuMovementSpeed * Time.deltaTime);
            stillMoving = true;
        }

        if (Mathf.Abs(freeFlightTransform.anchoredPosition.y - freeFlightFinalPoint.y) < 0.1f)
        {
            freeFlightTransform.anchoredPosition = freeFlightFinalPoint;
        }
        else
        {
            freeFlightTransform.anchoredPosition = Vector2.MoveTowards(freeFlightTransform.anchoredPosition, freeFlightFinalPoint, menuMovementSpeed * Time.deltaTime);
            stillMoving = true;
        }

        // Ends the first sequence; clearing clicked here is what lets OnClick start the return
        // path.
        if (!stillMoving)
        {
            currentState = FreeFlightState.FreeFlightVisible;
            clicked = false;
        }

    }

    /// <summary>
    /// Movimenta o Free Flight pra cima
    /// </summary>
    void MoveFreeFlightUp()
    {
        
        bool stillMoving = false;

        if (Mathf.Abs(myTransform.anchoredPosition.y - myFinalPoint.y) < 0.1f)
        {
            myTransform.anchoredPosition = myFinalPoint;
        }
        else
        {
            myTransform.anchoredPosition = Vector2.MoveTowards(myTransform.anchoredPosition, myFinalPoint, menuMovementSpeed * Time.deltaTime);
            stillMoving = true;
        }

        if (Mathf.Abs(freeFlightTransform.anchoredPosition.y - freeFlightFinalPoint.y) < 0.1f)
        {
            freeFlightTransform.anchoredPosition = freeFlightFinalPoint;
        }
        else
        {
            freeFlightTransform.anchoredPosition = Vector2.MoveTowards(freeFlightTransform.anchoredPosition, freeFlightFinalPoint, menuMovementSpeed * Time.deltaTime);
            stillMoving = true;
        }

        // Mirrors MoveCityUp: it swaps back to the cities view and sets the cities' downward
        // targets.
        if (!stillMoving)
        {
            currentState = FreeFlightState.MoveCityDown;
            citiesContainer.SetActive(true);

            //Volta o plus ao estado anterior da seleção entre aeronave e cidade
            menuController.imageCityPlus.SetActive(previousPlusState);
            freeFlightContainer.SetActive(false);

            //Troca a imagem do botão do free flight
            myImage.sprite = freeFlightImage;

            myFinalPoint.y = originalPosition;
            // The return targets are fixed values: y 0 for the cities container and y -241.2 for
            // the plus image, not positions saved before the upward move.
            citiesFinalPoints = new Vector2[2]{new Vector2(citiesTransforms[0].anchoredPosition.x, 0f),
                                               new Vector2(citiesTransforms[1].anchoredPosition.x, -241.2f)}; 
        }
    }

    /// <summary>
    /// Movimenta as cidades pra baixo
    /// </summary>
    void MoveCityDown()
    {
        bool stillMoving = false;

        if (Mathf.Abs(myTransform.anchoredPosition.y - myFinalPoint.y) < 0.1f)
        {
            myTransform.anchoredPosition = myFinalPoint;
        }
        else
        {
            myTransform.anchoredPosition = Vector2.MoveTowards(myTransform.anchoredPosition, myFinalPoint, menuMovementSpeed * Time.deltaTime);
            stillMoving = true;
        }

        for (int i = 0; i < citiesTransforms.Length; i++)
        {
            if (Mathf.Abs(citiesTransforms[i].anchoredPosition.y - citiesFinalPoints[i].y) < 0.1f)
            {
                citiesTransforms[i].anchoredPosition = citiesFinalPoints[i];
            }
            else
            {
                citiesTransforms[i].anchoredPosition = Vector2.MoveTowards(citiesTransforms[i].anchoredPosition, citiesFinalPoints[i], menuMovementSpeed * Time.deltaTime);
                stillMoving = true;
            }
        }

        // Completes the round trip and unlocks OnClick again in the missions state.
        if (!stillMoving)
        {
            currentState = FreeFlightState.MissionsVisible;
            clicked = false;
        }

    }


    /// <summary>
    /// Estati em que o component pode estar
    /// </summary>
    public enum FreeFlightState
    {
        /// <summary>
        /// MissionsVisible and FreeFlightVisible are the only states in which OnClick starts a
        /// move; the other four are transition states that Update runs.
        /// </summary>
        MissionsVisible,
        MoveCityUp,
        MoveFreeFlightDown,
        MoveFreeFlightUp,
        MoveCityDown,
        FreeFlightVisible
    };
}
