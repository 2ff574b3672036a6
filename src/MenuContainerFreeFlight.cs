/*
 * Runs a free-flight route picker with a From side and a To side, each with a city button, an
 * airport button and a runway button, plus a scrollable sub menu that slides down to list the
 * choices. Choices cascade. Picking a city loads that city's airports from XML resources, caches
 * them and picks one. That airport's runways are then filtered from the city's cached runway file,
 * and the first runway is picked. All clicks, from the six fixed buttons and from generated sub
 * menu items, go through HandleMenuCityClick or HandleMenuClick. These set a state that Update
 * advances each frame through the OpenSubMenu and CloseSubMenu animations. When a close finishes,
 * the generated items are destroyed, and a sub menu requested during the close is built and opened
 * next.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;

public class MenuContainerFreeFlight : MonoBehaviour
{
    /// <summary>
    /// Identifies which selection level a button or sub menu handles. None also serves as "nothing
    /// queued" in nextSelection, which CloseSubMenu checks to decide between Closed and reopening.
    /// </summary>
    public enum FreeFlightSubMenuOption { None = 0, City = 1, Airport = 2, Runway = 3 }
    /// <summary>
    /// From and To mark the two rows of fixed buttons. Sub marks items generated inside the sub
    /// menu, which the click handlers treat as a choice rather than a request to open a menu.
    /// </summary>
    public enum FreeFlightButtonType { From = 0, To = 1, Sub = 2 }

    private GameObject imageMenuLink;
    private GameObject subMenuScrollable;
    private RectTransform imageMenuLinkTransform;
    private RectTransform subMenuScrollableTransform;
    private RectTransform myTransform;

    /// <summary>
    /// Drives Update. The enum's zero value is Closed, so Update does nothing until a click sets
    /// Opening.
    /// </summary>
    private FreeFlightSubMenuState subMenuState;

    public GameObject cityPrefab;
    public GameObject airportPrefab;
    public GameObject runwayPrefab;

    /// <summary>
    /// Targets for OpenSubMenu and CloseSubMenu. The Create*Submenu methods set them below the
    /// container; the click handlers reset their y to 0 to close.
    /// </summary>
    private Vector2 imageMenuLinkDesiredPosition;
    private Vector2 subMenuScrollableDesiredPosition;

    /// <summary>
    /// Units per second passed to Vector2.MoveTowards after scaling by Time.deltaTime; at 60 frames
    /// per second each frame moves at most 75 units.
    /// </summary>
    private float menuMovementSpeed = 4500;

    /// <summary>
    /// The airport lists are the cached per-city lists. The runway lists are new lists filtered to
    /// the selected airport of that side, so the whole city runway list stays intact in
    /// runwaysDefinitions.
    /// </summary>
    private List<DefinitionAirport> airportsFromDefinitions;
    private List<DefinitionRunway> runwayFromDefinitions;
    private List<DefinitionAirport> airportsToDefinitions;
    private List<DefinitionRunway> runwayToDefinitions;

    /// <summary>
    /// Cache keyed by the lowercased, trimmed city name plus "_airports"; a city " Rome" gives
    /// "rome_airports". Initialize stores the caller's dictionary itself, so entries loaded here
    /// also appear in it.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, List<DefinitionAirport>> airportsDefinitions;
    /// <summary>
    /// Cache keyed the same way with "_runways", holding every runway in the city before any
    /// airport filter.
    /// </summary>
    private Dictionary<string, List<DefinitionRunway>> runwaysDefinitions;
    /// <summary>
    /// City selections are stored lowercased and trimmed by SelectCity. Airport and runway
    /// selections store the name exactly as passed in.
    /// </summary>
    [HideInInspector]
    public string selectedFromCity;
    [HideInInspector]
    public string selectedFromAirport;
    [HideInInspector]
    public string selectedFromRunway;
    [HideInInspector]
    public string selectedToCity;
    [HideInInspector]
    public string selectedToAirport;
    [HideInInspector]
    public string selectedToRunway;

    private MenuButtonFreeFlightCities buttonFromCity;
    private MenuButtonFreeFlightItems buttonFromAirport;
    private MenuButtonFreeFlightItems buttonFromRunway;
    private MenuButtonFreeFlightCities buttonToCity;
    private MenuButtonFreeFlightItems buttonToAirport;
    private MenuButtonFreeFlightItems buttonToRunway;

    /// <summary>
    /// current* describe the sub menu that is open or opening. next* hold a different button
    /// clicked while it was open, and CloseSubMenu opens that one once the close ends.
    /// </summary>
    private FreeFlightSubMenuOption currentSelection;
    private FreeFlightSubMenuOption nextSelection;
    private FreeFlightButtonType currentType;
    private FreeFlightButtonType nextType;

    /// <summary>
    /// Content of the ScrollRect. Generated items are parented here, and its right offset is
    /// stretched to fit them.
    /// </summary>
    private RectTransform contentTransform;

    /// <summary>
    /// Negative spacing: the first item starts 35 units left of the origin, and each next item
    /// overlaps the previous one by 35 units.
    /// </summary>
    private int leftOffsetPixels;

    /// <summary>
    /// Source of the city textures dictionary and of canvasX, used to size the scroll content.
    /// </summary>
    private MenuController menuController;

    [HideInInspector]
    public Dictionary<string, MenuButtonFreeFlightCities> freeFlightCitiesDictionary;

    /// <summary>
    /// Must run before any click is handled, since it finds every scene object the other methods
    /// use. It looks up the six fixed buttons by scene name and tags each with its level and side.
    /// It resets the link image and scroll panel to the origin and starts Closed. Then it selects
    /// the first defined city on both sides, which cascades through airport and runway selection.
    /// The selected fields start null, so neither SelectCity call returns early.
    /// </summary>
    public void Initialize(Dictionary<string, List<DefinitionAirport>> airportsDefs)
    {
        freeFlightCitiesDictionary = new Dictionary<string, MenuButtonFreeFlightCities>();
        menuController = FindObjectOfType<MenuController>();

        buttonFromCity = GameObject.Find("ImageFromCity").GetComponent<MenuButtonFreeFlightCities>();
        buttonFromCity.myOption = FreeFlightSubMenuOption.City;
        buttonFromCity.myType = FreeFlightButtonType.From;
        buttonFromAirport = GameObject.Find("ImageFromAirport").GetComponent<MenuButtonFreeFlightItems>();
        buttonFromAirport.myOption = FreeFlightSubMenuOption.Airport;
        buttonFromAirport.myType = FreeFlightButtonType.From;
        buttonFromRunway = GameObject.Find("ImageFromRunway").GetComponent<MenuButtonFreeFlightItems>();
        buttonFromRunway.myOption = FreeFlightSubMenuOption.Runway;
        buttonFromRunway.myType = FreeFlightButtonType.From;
        buttonToCity = GameObject.Find("ImageToCity").GetComponent<MenuButtonFreeFlightCities>();
        buttonToCity.myOption = FreeFlightSubMenuOption.City;
        buttonToCity.myType = FreeFlightButtonType.To;
        buttonToAirport = GameObject.Find("ImageToAirport").GetComponent<MenuButtonFreeFlightItems>();
        buttonToAirport.myOption = FreeFlightSubMenuOption.Airport;
        buttonToAirport.myType = FreeFlightButtonType.To;
        buttonToRunway = GameObject.Find("ImageToRunway").GetComponent<MenuButtonFreeFlightItems>();
        buttonToRunway.myOption = FreeFlightSubMenuOption.Runway;
        buttonToRunway.myType = FreeFlightButtonType.To;

        imageMenuLink = GameObject.Find("ImageMenuLink");
        subMenuScrollable = GameObject.Find("SubMenuScrollable");
        imageMenuLinkTransform = imageMenuLink.GetComponent<RectTransform>();
        subMenuScrollableTransform = subMenuScrollable.GetComponent<RectTransform>();
        myTransform = GetComponent<RectTransform>();

        imageMenuLinkTransform.anchoredPosition = new Vector2(0, 0);
        subMenuScrollableTransform.anchoredPosition = new Vector2(0, 0);
        subMenuState = FreeFlightSubMenuState.Closed;
        // Set here rather than at declaration. The Create*Submenu layouts depend on it, so they
        // need Initialize to have run.
        leftOffsetPixels = -35;

        airportsDefinitions = airportsDefs;
        runwaysDefinitions = new Dictionary<string, List<DefinitionRunway>>();

        // From is selected before To so that To's airport pick can skip the airport already taken
        // by From. With the same first city on both sides and two or more airports, the two sides
        // get different airports.
        SelectCity(MenuController.citiesDefinitions[0].name, FreeFlightButtonType.From);
        SelectCity(MenuController.citiesDefinitions[0].name, FreeFlightButtonType.To);
        // Needed only once sub menus are built, so it can be set after the cascading selections.
        contentTransform = GameObject.Find("SubMenuScrollable").GetComponent<ScrollRect>().content;
    }

    /// <summary>
    /// Returns the x position for the link image under the given fixed button, from a fixed table
    /// per side and level. For example, To with Airport gives 740. None, and the Sub type, fall
    /// through to 0.
    /// </summary>
    public float GetLinkImagePosition(FreeFlightSubMenuOption option, FreeFlightButtonType type)
    {
        switch (type)
        {
            case FreeFlightButtonType.From:
                switch (option)
                {
                    case FreeFlightSubMenuOption.None:
                        return 0.0f;
                    case FreeFlightSubMenuOption.City:
                        return -858;
                    case FreeFlightSubMenuOption.Airport:
                        return -537;
                    case FreeFlightSubMenuOption.Runway:
                        return -214;
                }
                break;
            case FreeFlightButtonType.To:
                switch (option)
                {
                    case FreeFlightSubMenuOption.None:
                        return 0.0f;
                    case FreeFlightSubMenuOption.City:
                        return 420;
                    case FreeFlightSubMenuOption.Airport:
                        return 740;
                    case FreeFlightSubMenuOption.Runway:
                        return 1063;
                }
                break;
        }

        return 0;
    }

    /// <summary>
    /// Loads and caches the airport list for the city selected on the given side. The file is read
    /// from the Resources path "Menu/Data/Cities/&lt;city&gt;_airports" and parsed by
    /// ObjectDefinition.LoadXmlIntoList. It then selects the first airport whose name differs from
    /// the other side's selected airport.
    /// </summary>
    private void LoadAirportsDefinitions(FreeFlightButtonType buttonType)
    {
        if (buttonType == FreeFlightButtonType.From)
        {
            // The file is read only on a cache miss, so each city's airports are parsed at most
            // once per dictionary.
            if (!airportsDefinitions.ContainsKey(selectedFromCity.ToLower().Trim() + "_airports"))
            {
                List<DefinitionAirport> list = new List<DefinitionAirport>();
                var text = Resources.Load<TextAsset>("Menu/Data/Cities/" + selectedFromCity.ToLower().Trim() + "_airports");
                ObjectDefinition.LoadXmlIntoList<DefinitionAirport>(text.text, list);
                airportsDefinitions.Add(selectedFromCity.ToLower().Trim() + "_airports", list);
            }

            airportsFromDefinitions = airportsDefinitions[selectedFromCity.ToLower().Trim() + "_airports"];


            // The scan stops at the last index even if that airport matches too. With From on "A"
            // and a To list [A, B], pos ends at 1 and B is chosen; with a list [A] alone, A is
            // chosen for both sides. The list must hold at least one airport, since index 0 is
            // read before the bound check.
            var pos = 0;
            while (airportsFromDefinitions[pos].name == selectedToAirport && pos < airportsFromDefinitions.Count - 1) pos++;

            SelectAirport(airportsFromDefinitions[pos].name, buttonType);
        }
        else
        {
            if (!airportsDefinitions.ContainsKey(selectedToCity.ToLower().Trim() + "_airports"))
            {
                List<DefinitionAirport> list2 = new List<DefinitionAirport>();
                var text2 = Resources.Load<TextAsset>("Menu/Data/Cities/" + selectedToCity.ToLower().Trim() + "_airports");
                ObjectDefinition.LoadXmlIntoList<DefinitionAirport>(text2.text, list2);
                airportsDefinitions.Add(selectedToCity.ToLower().Trim() + "_airports", list2);
            }

            airportsToDefinitions = airportsDefinitions[selectedToCity.ToLower().Trim() + "_airports"];

            // Same skip rule as the From branch, here avoiding the airport selected on the From
            // side.
            var pos = 0;
            while (airportsToDefinitions[pos].name == selectedFromAirport && pos < airportsToDefinitions.Count - 1) pos++;

            SelectAirport(airportsToDefinitions[pos].name, buttonType);
        }
    }

    /// <summary>
    /// Loads and caches the whole runway file of the selected city for the given side. It then
    /// keeps only runways whose airport field matches the selected airport, ignoring case and
    /// surrounding spaces, and selects the first one. At least one runway must match, since index 0
    /// is read without a check.
    /// </summary>
    private void LoadRunwaysDefinitions(FreeFlightButtonType buttonType)
    {
        if (buttonType == FreeFlightButtonType.From)
        {
            if (!runwaysDefinitions.ContainsKey(selectedFromCity.ToLower().Trim() + "_runways"))
            {
                List<DefinitionRunway> list = new List<DefinitionRunway>();
                var text = Resources.Load<TextAsset>("Menu/Data/Cities/" + selectedFromCity.ToLower().Trim() + "_runways");
                ObjectDefinition.LoadXmlIntoList<DefinitionRunway>(text.text, list);
                runwaysDefinitions.Add(selectedFromCity.ToLower().Trim() + "_runways", list);
            }

            runwayFromDefinitions = runwaysDefinitions[selectedFromCity.ToLower().Trim() + "_runways"];

            // Replaces the field with a filtered copy; the cached list in runwaysDefinitions keeps
            // every runway of the city.
            runwayFromDefinitions = runwayFromDefinitions.Where(r => r.airport.ToLower().Trim() == selectedFromAirport.ToLower().Trim()).ToList();

            SelectRunway(runwayFromDefinitions[0].name, buttonType);
        }
        else
        {
            if (!runwaysDefinitions.ContainsKey(selectedToCity.ToLower().Trim() + "_runways"))
            {
                List<DefinitionRunway> list2 = new List<DefinitionRunway>();
                var text2 = Resources.Load<TextAsset>("Menu/Data/Cities/" + selectedToCity.ToLower().Trim() + "_runways");
                ObjectDefinition.LoadXmlIntoList<DefinitionRunway>(text2.text, list2);
                runwaysDefinitions.Add(selectedToCity.ToLower().Trim() + "_runways", list2);
            }

            runwayToDefinitions = runwaysDefinitions[selectedToCity.ToLower().Trim() + "_runways"];
            runwayToDefinitions = runwayToDefinitions.Where(r => r.airport.ToLower().Trim() == selectedToAirport.ToLower().Trim()).ToList();

            SelectRunway(runwayToDefinitions[0].name, buttonType);
        }
    }

    /// <summary>
    /// Only the Opening and Closing states do per-frame work. Each call moves the menu one step
    /// until the target positions are reached.
    /// </summary>
    private void Update()
    {
        switch (subMenuState)
        {
            case FreeFlightSubMenuState.Closed:
                break;
            case FreeFlightSubMenuState.Opening:
                OpenSubMenu();
                break;
            case FreeFlightSubMenuState.Opened:
                break;
            case FreeFlightSubMenuState.Closing:
                CloseSubMenu();
                break;
        }
    }

    /// <summary>
    /// Normalizes the name and looks up its definition; First throws if no city matches. Choosing
    /// the side's current city again returns at once, leaving its airport and runway untouched.
    /// Otherwise it stores the city, updates the button, and cascades into LoadAirportsDefinitions.
    /// </summary>
    private void SelectCity(string cityName, FreeFlightButtonType buttonType)
    {
        cityName = cityName.ToLower().Trim();
        DefinitionCity city_definition = MenuController.citiesDefinitions.Where(cd => cd.name.ToLower().Trim() == cityName).First();

        if (buttonType == FreeFlightButtonType.From)
        {
            if (selectedFromCity == cityName) return;

            selectedFromCity = cityName;

            // The texture key is "city" plus the normalized name; "Rome" looks up "cityrome".
            buttonFromCity.SetContent(menuController.citiesTexturesDictionary["city" + cityName], city_definition);
        }
        else
        {
            if (selectedToCity == cityName) return;

            selectedToCity = cityName;

            buttonToCity.SetContent(menuController.citiesTexturesDictionary["city" + cityName], city_definition);
        }

        LoadAirportsDefinitions(buttonType);
    }

    /// <summary>
    /// Skips everything when the name equals the side's current airport, so runways are then not
    /// reloaded. Otherwise it looks up the definition in that side's airport list, sets the button
    /// label, and cascades into LoadRunwaysDefinitions.
    /// </summary>
    private void SelectAirport(string airportName, FreeFlightButtonType buttonType)
    {
        if (buttonType == FreeFlightButtonType.From)
        {
            if (selectedFromAirport == airportName) return;

            selectedFromAirport = airportName;

            DefinitionAirport airport_definition = airportsFromDefinitions.Where(a => a.name.ToLower().Trim() == selectedFromAirport.ToLower().Trim()).First();
            // The label is "[name]", a newline, then the display name. The outer Trim drops the
            // trailing newline when the display name is empty, so name "ABC" with an empty display
            // name shows just "[ABC]".
            string displayName = ("[" + airport_definition.name + "]" + Environment.NewLine + airport_definition.displayName).Trim();
            buttonFromAirport.SetContent(displayName);
        }
        else
        {
            if (selectedToAirport == airportName) return;

            selectedToAirport = airportName;

            DefinitionAirport airport_definition = airportsToDefinitions.Where(a => a.name.ToLower().Trim() == selectedToAirport.ToLower().Trim()).First();
            string displayName = ("[" + airport_definition.name + "]" + Environment.NewLine + airport_definition.displayName).Trim();
            buttonToAirport.SetContent(displayName);
        }

        LoadRunwaysDefinitions(buttonType);
    }

    /// <summary>
    /// Final step of the cascade. It stores the runway, looks it up in the side's filtered runway
    /// list, and labels the button with number and side joined by a space, such as "27 L". Choosing
    /// the current runway again does nothing.
    /// </summary>
    private void SelectRunway(string runwayName, FreeFlightButtonType buttonType)
    {
        if (buttonType == FreeFlightButtonType.From)
        {
            if (selectedFromRunway == runwayName) return;

            selectedFromRunway = runwayName;

            DefinitionRunway runway_definition = runwayFromDefinitions.Where(r => r.name.ToLower().Trim() == selectedFromRunway.ToLower().Trim()).First();
            buttonFromRunway.SetContent(runway_definition.number + " " + runway_definition.side);
        }
        else
        {
            if (selectedToRunway == runwayName) return;

            selectedToRunway = runwayName;

            DefinitionRunway runway_definition = runwayToDefinitions.Where(r => r.name.ToLower().Trim() == selectedToRunway.ToLower().Trim()).First();
            buttonToRunway.SetContent(runway_definition.number + " " + runway_definition.side);
        }
    }

    /// <summary>
    /// Click handler for city buttons. A fixed button on a closed menu records itself as current,
    /// builds the matching sub menu and starts Opening. On an open menu it starts Closing, and if
    /// it is a different button it queues itself to open next; clicking the same button simply
    /// closes. Fixed-button clicks while Opening or Closing are ignored. A Sub item starts Closing
    /// and applies its GameObject name, which Create*Submenu set to the definition name, as the
    /// choice for the current level and side.
    /// </summary>
    public void HandleMenuCityClick(MenuButtonFreeFlightCities item)
    {
        if (item.myType != FreeFlightButtonType.Sub)
        {
            if (subMenuState == FreeFlightSubMenuState.Closed)
            {
                currentSelection = item.myOption;
                currentType = item.myType;

                switch (item.myOption)
                {
                    case FreeFlightSubMenuOption.City:
                        CreateCitiesSubmenu();
                        break;
                    case FreeFlightSubMenuOption.Airport:
                        CreateAirportsSubmenu();
                        break;
                    case FreeFlightSubMenuOption.Runway:
                        CreateRunwaysSubmenu();
                        break;
                }

                subMenuState = FreeFlightSubMenuState.Opening;
            }
            else if (subMenuState == FreeFlightSubMenuState.Opened)
            {
                if (currentSelection != item.myOption || currentType != item.myType)
                {
                    nextSelection = item.myOption;
                    nextType = item.myType;
                }

                subMenuState = FreeFlightSubMenuState.Closing;
                // Keeps the link image's x and sends both panels back to y 0; CloseSubMenu clears
                // the items only after they arrive.
                imageMenuLinkDesiredPosition = new Vector2(imageMenuLinkTransform.anchoredPosition.x, 0);
                subMenuScrollableDesiredPosition = new Vector2(0, 0);
            }
        }
        else
        {
            subMenuState = FreeFlightSubMenuState.Closing;
            imageMenuLinkDesiredPosition = new Vector2(imageMenuLinkTransform.anchoredPosition.x, 0);
            subMenuScrollableDesiredPosition = new Vector2(0, 0);

            switch (currentSelection)
            {
                case FreeFlightSubMenuOption.City:
                    // The choice is applied at the start of the close, so the button content
                    // changes while the menu is still sliding up.
                    SelectCity(item.gameObject.name, currentType);
                    break;
                case FreeFlightSubMenuOption.Airport:
                    SelectAirport(item.gameObject.name, currentType);
                    break;
                case FreeFlightSubMenuOption.Runway:
                    SelectRunway(item.gameObject.name, currentType);
                    break;
            }
        }
    }

    /// <summary>
    /// Same open, queue, close and choose logic as HandleMenuCityClick, for the airport and runway
    /// buttons and their generated items.
    /// </summary>
    public void HandleMenuClick(MenuButtonFreeFlightItems item)
    {
        if (item.myType != FreeFlightButtonType.Sub)
        {
            if (subMenuState == FreeFlightSubMenuState.Closed)
            {
                currentSelection = item.myOption;
                currentType = item.myType;

                switch (item.myOption)
                {
                    case FreeFlightSubMenuOption.City:
                        CreateCitiesSubmenu();
                        break;
                    case FreeFlightSubMenuOption.Airport:
                        CreateAirportsSubmenu();
                        break;
                    case FreeFlightSubMenuOption.Runway:
                        CreateRunwaysSubmenu();
                        break;
                }

                subMenuState = FreeFlightSubMenuState.Opening;
            }
            else if (subMenuState == FreeFlightSubMenuState.Opened)
            {
                if (currentSelection != item.myOption || currentType != item.myType)
                {
                    nextSelection = item.myOption;
                    nextType = item.myType;
                }

                subMenuState = FreeFlightSubMenuState.Closing;
                imageMenuLinkDesiredPosition = new Vector2(imageMenuLinkTransform.anchoredPosition.x, 0);
                subMenuScrollableDesiredPosition = new Vector2(0, 0);
            }
        }
        else
        {
            subMenuState = FreeFlightSubMenuState.Closing;
            imageMenuLinkDesiredPosition = new Vector2(imageMenuLinkTransform.anchoredPosition.x, 0);
            subMenuScrollableDesiredPosition = new Vector2(0, 0);

            switch (currentSelection)
            {
                case FreeFlightSubMenuOption.City:
                    SelectCity(item.gameObject.name, currentType);
                    break;
                case FreeFlightSubMenuOption.Airport:
                    SelectAirport(item.gameObject.name, currentType);
                    break;
                case FreeFlightSubMenuOption.Runway:
                    SelectRunway(item.gameObject.name, currentType);
                    break;
            }
        }
    }

    /// <summary>
    /// Moves the scroll panel and the link image toward their targets by at most menuMovementSpeed
    /// times the frame time each. The state becomes Opened only in a frame where both are already
    /// within 0.1 units, which takes one extra frame after arrival.
    /// </summary>
    private void OpenSubMenu()
    {
        Boolean done = true;

        if (Mathf.Abs(Vector2.Distance(subMenuScrollableTransform.anchoredPosition, subMenuScrollableDesiredPosition)) >= 0.1f)
        {
            subMenuScrollableTransform.anchoredPosition = Vector2.MoveTowards(subMenuScrollableTransform.anchoredPosition, subMenuScrollableDesiredPosition, menuMovementSpeed * Time.deltaTime);
            done = false;
        }

        if (Mathf.Abs(Vector2.Distance(imageMenuLinkTransform.anchoredPosition, imageMenuLinkDesiredPosition)) >= 0.1f)
        {
            imageMenuLinkTransform.anchoredPosition = Vector2.MoveTowards(imageMenuLinkTransform.anchoredPosition, imageMenuLinkDesiredPosition, menuMovementSpeed * Time.deltaTime);
            done = false;
        }

        if (done)
        {
            subMenuState = FreeFlightSubMenuState.Opened;
        }
    }

    /// <summary>
    /// Same stepped motion as OpenSubMenu. On arrival it destroys the generated items and resets
    /// the content's horizontal offsets. It then either ends Closed or switches straight to the
    /// queued sub menu, building it and entering Opening again.
    /// </summary>
    private void CloseSubMenu()
    {
        Boolean done = true;

        if (Mathf.Abs(Vector2.Distance(subMenuScrollableTransform.anchoredPosition, subMenuScrollableDesiredPosition)) >= 0.1f)
        {
            subMenuScrollableTransform.anchoredPosition = Vector2.MoveTowards(subMenuScrollableTransform.anchoredPosition, subMenuScrollableDesiredPosition, menuMovementSpeed * Time.deltaTime);
            done = false;
        }

        if (Mathf.Abs(Vector2.Distance(imageMenuLinkTransform.anchoredPosition, imageMenuLinkDesiredPosition)) >= 0.1f)
        {
            imageMenuLinkTransform.anchoredPosition = Vector2.MoveTowards(imageMenuLinkTransform.anchoredPosition, imageMenuLinkDesiredPosition, menuMovementSpeed * Time.deltaTime);
            done = false;
        }

        if (done)
        {
            // Walks the children from last to first so each index stays valid while they are
            // scheduled for destruction.
            for (int i = contentTransform.childCount - 1; i > -1; i--)
            {
                Destroy(contentTransform.GetChild(i).gameObject);
            }
            // Zeroing both x offsets undoes the width that Create*Submenu set on offsetMax; the y
            // offsets are kept.
            contentTransform.offsetMin = new Vector2(0, contentTransform.offsetMin.y);
            contentTransform.offsetMax = new Vector2(0, contentTransform.offsetMax.y);

            if (nextSelection == FreeFlightSubMenuOption.None)
            {
                subMenuState = FreeFlightSubMenuState.Closed;
            }
            else
            {
                subMenuState = MenuContainerFreeFlight.FreeFlightSubMenuState.Opening;

                currentSelection = nextSelection;
                currentType = nextType;

                // Clearing the queue makes the next close end in Closed unless another button is
                // clicked meanwhile.
                nextSelection = FreeFlightSubMenuOption.None;

                switch (currentSelection)
                {
                    case FreeFlightSubMenuOption.City:
                        CreateCitiesSubmenu();
                        break;
                    case FreeFlightSubMenuOption.Airport:
                        CreateAirportsSubmenu();
                        break;
                    case FreeFlightSubMenuOption.Runway:
                        CreateRunwaysSubmenu();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Snaps the link image under the current button at y 0. Both targets are set to y =
    /// -(container height + link height); with heights 200 and 50, both slide down to -250. It then
    /// creates one Sub item per defined city, named after the city and showing its texture.
    /// </summary>
    public void CreateCitiesSubmenu()
    {
        imageMenuLinkTransform.anchoredPosition = new Vector2(GetLinkImagePosition(currentSelection, currentType), 0);
        imageMenuLinkDesiredPosition = new Vector2(GetLinkImagePosition(currentSelection, currentType), (myTransform.sizeDelta.y + imageMenuLinkTransform.sizeDelta.y) * -1.0f);
        subMenuScrollableDesiredPosition = new Vector2(0, (myTransform.sizeDelta.y + imageMenuLinkTransform.sizeDelta.y) * -1.0f);

        int totalWidth = leftOffsetPixels;

        for (int i = 0; i < MenuController.citiesDefinitions.Count; i++)
        {
            var item = Instantiate(cityPrefab);
            item.name = MenuController.citiesDefinitions[i].name;
            RectTransform itemTransform = item.GetComponent<RectTransform>();
            itemTransform.SetParent(contentTransform);
            itemTransform.localScale = Vector3.one;
            // The x centers the item after the running width. For items 300 wide, the first center
            // is -35 + 150 = 115 and the running width becomes 230, so the second center is 380.
            // The y is minus half the content height.
            itemTransform.anchoredPosition = new Vector2(totalWidth + (itemTransform.sizeDelta.x / 2), contentTransform.sizeDelta.y / -2.0f);
            totalWidth += (int)itemTransform.sizeDelta.x + leftOffsetPixels;
            MenuButtonFreeFlightCities mbff = item.GetComponent<MenuButtonFreeFlightCities>();
            mbff.myType = FreeFlightButtonType.Sub;
            mbff.SetContent(menuController.citiesTexturesDictionary["city" + MenuController.citiesDefinitions[i].name.ToLower().Trim()], MenuController.citiesDefinitions[i]);
        }

        // Adding 35 back gives the right edge of the last item; three 300-wide items end at 760 +
        // 35 = 795. canvasX is subtracted from that edge, and the result becomes the content's
        // right offset.
        totalWidth += leftOffsetPixels * -1 - menuController.canvasX;
        contentTransform.offsetMax = new Vector2(totalWidth, 0);
    }

    /// <summary>
    /// Same layout as CreateCitiesSubmenu. It lists the airports of the current side's city with
    /// the same "[name]" plus display name label as the airport button.
    /// </summary>
    public void CreateAirportsSubmenu()
    {
        imageMenuLinkTransform.anchoredPosition = new Vector2(GetLinkImagePosition(currentSelection, currentType), 0);
        imageMenuLinkDesiredPosition = new Vector2(GetLinkImagePosition(currentSelection, currentType), (myTransform.sizeDelta.y + imageMenuLinkTransform.sizeDelta.y) * -1.0f);
        subMenuScrollableDesiredPosition = new Vector2(0, (myTransform.sizeDelta.y + imageMenuLinkTransform.sizeDelta.y) * -1.0f);

        int totalWidth = leftOffsetPixels;
        List<DefinitionAirport> list;

        if (currentType == FreeFlightButtonType.From)
            list = airportsFromDefinitions;
        else
            list = airportsToDefinitions;

        for (int i = 0; i < list.Count; i++)
        {
            var item = Instantiate(airportPrefab);
            item.name = list[i].name;
            RectTransform itemTransform = item.GetComponent<RectTransform>();
            itemTransform.SetParent(contentTransform);
            itemTransform.localScale = Vector3.one;
            itemTransform.anchoredPosition = new Vector2(totalWidth + (itemTransform.sizeDelta.x / 2), contentTransform.sizeDelta.y / -2.0f);
            totalWidth += (int)itemTransform.sizeDelta.x + leftOffsetPixels;
            MenuButtonFreeFlightItems mbff = item.GetComponent<MenuButtonFreeFlightItems>();
            mbff.myType = FreeFlightButtonType.Sub;

            string displayName = ("[" + list[i].name + "]" + Environment.NewLine + list[i].displayName).Trim();

            mbff.SetContent(displayName);
        }

        totalWidth += leftOffsetPixels * -1 - menuController.canvasX;
        contentTransform.offsetMax = new Vector2(totalWidth, 0);
    }

    /// <summary>
    /// Same layout as CreateCitiesSubmenu. It lists only the runways filtered to the current side's
    /// airport, labelled by number and side.
    /// </summary>
    public void CreateRunwaysSubmenu()
    {
        imageMenuLinkTransform.anchoredPosition = new Vector2(GetLinkImagePosition(currentSelection, currentType), 0);
        imageMenuLinkDesiredPosition = new Vector2(GetLinkImagePosition(currentSelection, currentType), (myTransform.sizeDelta.y + imageMenuLinkTransform.sizeDelta.y) * -1.0f);
        subMenuScrollableDesiredPosition = new Vector2(0, (myTransform.sizeDelta.y + imageMenuLinkTransform.sizeDelta.y) * -1.0f);

        int totalWidth = leftOffsetPixels;

        List<DefinitionRunway> list;
        if (currentType == FreeFlightButtonType.From)
            list = runwayFromDefinitions;
        else
            list = runwayToDefinitions;

        for (int i = 0; i < list.Count; i++)
        {
            var item = Instantiate(runwayPrefab);
            item.name = list[i].name;
            RectTransform itemTransform = item.GetComponent<RectTransform>();
            itemTransform.SetParent(contentTransform);
            itemTransform.localScale = Vector3.one;
            itemTransform.anchoredPosition = new Vector2(totalWidth + (itemTransform.sizeDelta.x / 2), contentTransform.sizeDelta.y / -2.0f);
            totalWidth += (int)itemTransform.sizeDelta.x + leftOffsetPixels;
            MenuButtonFreeFlightItems mbff = item.GetComponent<MenuButtonFreeFlightItems>();
            mbff.myType = FreeFlightButtonType.Sub;
            mbff.SetContent(list[i].number + " " + list[i].side);
        }

        totalWidth += leftOffsetPixels * -1 - menuController.canvasX;
        contentTransform.offsetMax = new Vector2(totalWidth, 0);
    }

    /// <summary>
    /// Closed and Opened are at rest. Opening and Closing mean Update is still stepping the panels
    /// toward their targets.
    /// </summary>
    private enum FreeFlightSubMenuState { Closed = 0, Opened = 1, Opening = 2, Closing = 3 }
}
