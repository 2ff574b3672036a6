using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controle para o download do modelo do avião, bundle da cidade ou da cabine do avião
/// </summary>
public class BundlesDownloader : MonoBehaviour 
{
    public const int CurrentBundleVersion = 1;
    public enum DownloadType {
        Airplane,
        City,
        Cockpit
    }

    /// <summary>
    /// Referência estática ao script do downloader para poder acessar os dados dele
    /// </summary>
    public static BundlesDownloader instance;
    /// <summary>
    /// Facilitador para saber se o downloader está disponível ou se já terminou de baixar um dos modelos
    /// </summary>
    [HideInInspector] public bool isDoneDownloading;
    /// <summary>
    /// Lista com todos as próximos downloads a serem realizados
    /// </summary>
    [HideInInspector] public List<DownloadsInfo> nextDownloads;

    /// <summary>
    /// Inicializa o downloader deixando ele preparado pra realizar os downloads
    /// </summary>
    public void Initialize()
    {
        //Define a referência estática para este downloader
        instance = this;

        //Mantém ele dentro da hierarquia apenas trocando de cena
        DontDestroyOnLoad(gameObject);

        //Limpa a lista de downloads
        nextDownloads = new List<DownloadsInfo>();

        //Indica que ele está disponível para começar a baixar um download
        isDoneDownloading = true;
    }

    /// <summary>
    /// Limpa as referências aos botões de download no menu
    /// </summary>
    public void ClearMenuReferences()
    {
        //Percorre os downloads na fila
        for (int i = 0; i < nextDownloads.Count; i++) {
            //Ignora as referências a uma cidade e um avião
            nextDownloads[i].airplaneButton = null;
            nextDownloads[i].cityButton = null;
            nextDownloads[i].airplaneButtonForCockpitDownloads = null;
        }
    }

    /// <summary>
    /// Limpa as referências aos botões de download dos aviões
    /// </summary>
    public void ClearAirplaneReferences()
    {
        //Percorre os downloads na fila
        for (int i = 0; i < nextDownloads.Count; i++) {
            //Ignora as referências a um avião
            nextDownloads[i].airplaneButton = null;
        }

        for (int i = 0; i < nextDownloads.Count; i++)
        {
            nextDownloads[i].airplaneButtonForCockpitDownloads = null;
        }
    }

    /// <summary>
    /// Cria um download para o cockpit do avião ou começa a download de forma offline
    /// </summary>
    /// <param name="airplaneName">Airplane name.</param>
    /// <param name="airplaneButton">Airplane button.</param>
    public bool AddCockpitDownload(string airplaneName, MenuButtonAirplane airplaneButton)
    {
        string file = MenuController.airplaneDefinitions[airplaneName.ToLower().Trim()].cockpitTexture.ToLower().Trim();
        Debug.Log(file);

        //Percorre a lista de downloads
        for (int i = 0; i < nextDownloads.Count; i++)
        {
            //Confere se o download corresponde ao cockpit do avião
            if (nextDownloads[i].file == file + ".bytes")
            {
                //Confere se existe a lista de botões
                if (nextDownloads[i].airplaneButtonForCockpitDownloads == null)
                {
                    nextDownloads[i].airplaneButtonForCockpitDownloads = new List<MenuButtonAirplane>();
                }

                //Associa o botão atual para receber a atualização do progresso do download
                if (!nextDownloads[i].airplaneButtonForCockpitDownloads.Contains(airplaneButton))
                {
                    nextDownloads[i].airplaneButtonForCockpitDownloads.Add(airplaneButton);
                }
            }
        }

        /* Começa a baixar o modelo do cockpit do avião caso não exista no cache
        * Cockpits não precisam serem comprados*/
        if (MenuController.IsFullGame())
        {
            if (!Caching.IsVersionCached(file, CurrentBundleVersion))
            {
                nextDownloads.Add(new DownloadsInfo() { 
                    file = file + ".bytes", 
                    packageName = string.Empty,
                    productId = string.Empty,
                    purchaseToken = string.Empty,
                    store = PublishSettingsController.publishingPlatform.platformFamily.ToString(),
                    type = DownloadType.Cockpit,
                    version = CurrentBundleVersion,
                    airplaneButtonForCockpitDownloads = new List<MenuButtonAirplane>() { airplaneButton }
                });

                //Começa o download caso não esteja sendo realizado nenhum outro
                StartDownloading();
                return false;
            }
            else
            {
                StartDownloading();
                return true;
            }
        }
        else
        {
            if (!CheckAssetIsCached(file, CurrentBundleVersion))
            {
                nextDownloads.Add(new DownloadsInfo() { 
                    file = file + ".bytes", 
                    packageName = string.Empty,
                    productId = string.Empty,
                    purchaseToken = string.Empty,
                    store = PublishSettingsController.publishingPlatform.platformFamily.ToString(),
                    type = DownloadType.Cockpit,
                    version = CurrentBundleVersion,
                    airplaneButtonForCockpitDownloads = new List<MenuButtonAirplane>() { airplaneButton }
                });

                //Começa o download caso não esteja sendo realizado nenhum outro
                StartDownloading();
                return false;
            }
            else
            {
                StartDownloading();
                return true;
            }
        }
    }

    /// <summary>
    /// Cria um download para o avião ou começa a download de forma offline
    /// </summary>
    /// <param name="itemName">Item name.</param>
    public void AddAirplaneDownload(string itemName, MenuButtonAirplane menuButton)
    {
        //Cancela o download se já existir no cache
        if (MenuController.IsFullGame())
        {
            if (Caching.IsVersionCached("http://airplanes/" + itemName + ".bytes", CurrentBundleVersion))
            {
                return;
            }
        }

        //Busca para conferir se o item já foi comprado para ter acesso ao recibo de compra
        string productID = InAppManager.GetProductBundleId(itemName);

        //Aborta caso não exista a definição do avião (PlayerPrefsHelper.ResetData() é a causa mais comum)
        if (!MenuController.airplaneDefinitions.ContainsKey(itemName.ToLower().Trim()))
        {
            Debug.LogError("ERRO : A definição do avião " + itemName + " não foi carregada previamente.");
            return;
        }

        //Confere se existe alguma requisição de download para os modelos das cabines dos aviões
        AddCockpitDownload(itemName, menuButton);

        //Percorre a lista de downloads para não aadicionar itens duplicados (Causa rara de ocorrer, mas pode acontecer e é feito o teste)
        for (int i = 0; i < nextDownloads.Count; i++)
        {
            if (nextDownloads[i].productId == productID)
            {
                //Define o botão do download para informar a porcentagem do download
                nextDownloads[i].airplaneButton = menuButton;

                //Verifica se existe algum outro modelo na fila antes de realizar o download
                StartDownloading();
                return;
            }
        }

        //Adiciona o download na lista
        nextDownloads.Add(new DownloadsInfo() { 
            airplaneButton = menuButton, 
            file = itemName + ".bytes", 
            packageName = PublishSettingsController.publishingPlatform.bundleID,
            productId = productID,
            purchaseToken = PlayerPrefsHelper.GetItemReceipt(productID),
            store = PublishSettingsController.publishingPlatform.platformFamily.ToString(),
            type = DownloadType.Airplane,
            version = CurrentBundleVersion
        });
        StartDownloading();
    }

    /// <summary>
    /// Cria um download para a cidade ou começa a download de forma offline
    /// </summary>
    /// <param name="itemName">Item name.</param>
    public void AddCityDownload(string itemName, MenuButtonCity menuButton, MenuButtonFreeFlightCities freeFlightCity)
    {
        //Cancela o download se já existir no cache
        if (MenuController.IsFullGame())
        {
            if (Caching.IsVersionCached("http://cities/" + itemName + ".bytes", CurrentBundleVersion))
            {
                return;
            }
        }

        //Busca para conferir se o item já foi comprado para ter acesso ao recibo de compra
        string productID = InAppManager.GetProductBundleId(itemName);

        //Percorre a lista de downloads para não aadicionar itens duplicados (Causa rara de ocorrer, mas pode acontecer e é feito o teste)
        for (int i = 0; i < nextDownloads.Count; i++)
        {
            if (nextDownloads[i].productId == productID)
            {
                //Define o botão do download para informar a porcentagem do download
                nextDownloads[i].cityButton = menuButton;
                nextDownloads[i].freeFlightCityButton = freeFlightCity;

                //Verifica se existe algum outro modelo na fila antes de realizar o download
                StartDownloading();
                return;
            }
        }

        //Adiciona o download na lista
        nextDownloads.Add(new DownloadsInfo() { 
            cityButton = menuButton, 
            freeFlightCityButton = freeFlightCity,
            file = itemName + ".bytes", 
            packageName = PublishSettingsController.publishingPlatform.bundleID,
            productId = productID,
            purchaseToken = PlayerPrefsHelper.GetItemReceipt(productID),
            store = PublishSettingsController.publishingPlatform.platformFamily.ToString(),
            type = DownloadType.City,
            version = CurrentBundleVersion
        });
        StartDownloading();
    }

    /// <summary>
    /// Começa o download caso tenha algum item na lista
    /// </summary>
    public void StartDownloading()
    {
        //Confere para começar o download
        if (isDoneDownloading && nextDownloads.Count > 0)
        {
            StartCoroutine(DownloadBundle(nextDownloads[0]));
        }
    }

    /// <summary>
    /// Confere se o arquivo existe no cache
    /// </summary>
    /// <param name="assetName"></param>
    /// <param name="version"></param>
    /// <returns></returns>
    public bool CheckAssetIsCached(string assetName, int version)
    {
        if (MenuController.IsFullGame())
        {
            return true;
        }
        else
        {
            return Caching.IsVersionCached(assetName + ".bytes", version);
        }
    }

   
    /// <summary>
    /// Confere se o asset está armazenado no streaming assets 
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    IEnumerator DownloadBundle(DownloadsInfo info)
    {
        //Avisa para outros scripts que estará ocupado baixando um asset
        isDoneDownloading = false;

        //Reseta o endereço de instalação
        info.downloadLink = string.Empty;

        //Confere se o arquivo está na cache
        string filePath = string.Empty;

        //Define o caminho de acordo com sua categoria
        switch (info.type)
        {
            case DownloadType.Airplane:
                filePath = Path.Combine(Application.streamingAssetsPath, "airplanes/" + info.file);
                break;
            case DownloadType.City:
                filePath = Path.Combine(Application.streamingAssetsPath, "cities/" + info.file);
                break;
            case DownloadType.Cockpit:
                filePath = Path.Combine(Application.streamingAssetsPath, "cockpits/" + info.file);
                break;

        }

        if (!filePath.Contains("://"))
        {
            filePath = "file://" + filePath;
        }

        WWW includedfile = new WWW(filePath);

        //Confere se o servidor retornou o caminho de instalação de forma válida
        yield return includedfile;
        if (includedfile.error == null && includedfile.size > 0)
        {
            includedfile.Dispose();
            info.downloadLink = filePath;
            Debug.Log("[BUNDLESDOWNLOADER] ARQUIVO ENCONTRADO: " + filePath);

            //Começa o download do asset
            StartCoroutine(DownloadAssetBundle(info));
        }
        else
        {
            includedfile.Dispose();
            Debug.Log("[BUNDLESDOWNLOADER] ARQUIVO NÃO ENCONTRADO, BAIXANDO: " + info.downloadLink);

            if (!InternetStatus())
            {
                //Confere se está no menu para mostrar a mensagem de erro. Caso contrário apenas aborta o processo sem mostrar nada
                if (FindObjectOfType<MenuController>() != null)
                {
                    FindObjectOfType<MenuController>().ShowErrorMessage("Cannot download game files. You need an active internet connection to download new airplanes and cities.");
                }

                //Limpa a lista pra interromper os downloads
                nextDownloads.Clear();
                isDoneDownloading = true;
                yield break;
            }

            //Busca o link para a instalação e começa o download do asset
            StartCoroutine(GetDownloadBundleUrl(info)); 
        }
    }

    /// <summary>
    /// Realiza o download do asset na URL passada como parâmetro. Como o servidor furada às vezes o download vai parar na metade do processo
    /// deixamos no modo tenta de novo. Até 15 novas tentativas para realizar o download.
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    IEnumerator DownloadAssetBundle(DownloadsInfo info)
    {
        //Confere se o download da bundle foi realizado com sucesso para não precisar repetir o mesmo download várias vezes.
        //Caso tenha falhado irá parar nesse while até ser realizado ou até mostrar a mensagem de erro na tela.
        bool retry = true;
        while (retry)
        {
            //Acessa o arquivo na URL
            WWW download;

            //Confere se o cache está habilitado no dispositivo e mantém o arquivo em cache para poder ser reutilizado no futuro
            if (Caching.enabled)
            {
                //Mantém o arquivo em cache para poder ser reutilizado no futuro
                download = WWW.LoadFromCacheOrDownload(info.downloadLink, info.version);
            }
            else
            {
                //Basta realizar o download do mesmo. Não mantém ele em cache
                download = new WWW(info.downloadLink);
            }

            while (!download.isDone)
            {
                //Atualiza a porcentagem do menu caso o botão do item que o usuário está tentando baixar tenha sido enfileirado
                string pctInfo;
                if (download.progress * 100f != 0)
                {
                    pctInfo = "WAIT " + (download.progress * 100f).ToString("n0") + "%";
                }
                else
                {
                    pctInfo = "WAIT";
                }
                switch (info.type)
                {
                    case DownloadType.City:
                        if (info.cityButton != null)
                        {
                            //Atualiza o botão da cidade
                            info.cityButton.UpdateDownloadPct(pctInfo);
                        }
                        if (info.freeFlightCityButton != null)
                        {
                            info.freeFlightCityButton.UpdateDownloadStatus(pctInfo);
                        }
                        break;
                    case DownloadType.Airplane:
                        if (info.airplaneButton != null)
                        {
                            //Atualiza o botão do avião
                            info.airplaneButton.UpdateDownloadPct(pctInfo);
                        }
                        break;
                    case DownloadType.Cockpit:
                        //Atualiza o botão do avião para informar a porcentagem na tela de customização
                        if (info.airplaneButtonForCockpitDownloads != null)
                        {
                            for (int i = 0; i < info.airplaneButtonForCockpitDownloads.Count; i++)
                            {
                                if (info.airplaneButtonForCockpitDownloads[i] != null)
                                {
                                    info.airplaneButtonForCockpitDownloads[i].UpdateDownloadPct(pctInfo);
                                }
                            }
                        }
                        break;
                }
                

                //Aguarda o próximo frame
                yield return null;
            }

            Debug.Log(download.progress + " progresso !!!! DONE : " + download.isDone + " error : " + download.error);

            //Confere se o download da bundle foi realizado com sucesso para não precisar repetir o mesmo download várias vezes.
            //Caso tenha falhado irá parar nesse while até ser realizado ou até mostrar a mensagem de erro na tela.
            if (download.error != null)
            {
                //Soma mais uma tentativa no arquivo
                info.errorCount++;

                //Confere se foi a última tentativa
                if (info.errorCount > 15)
                {
                    //Encerra o download e mostra a mensagem para realizar um contato com o suporte
                    //Confere se está no menu para mostrar a mensagem de erro. Caso contrário apenas aborta o processo sem mostrar nada
                    if (FindObjectOfType<MenuController>() != null)
                    {
                        FindObjectOfType<MenuController>().ShowErrorMessage("Error downloading game files. Please try again later or contact us at help@studio.example");
                    }

                    //Limpa para não conferir mais os próximos downloads devido ser um erro crítico
                    if (info.type == DownloadType.Cockpit)
                    {
                        nextDownloads.Clear();
                    }
                    else
                    {
                        nextDownloads.Remove(info);
                    }

                    //Encerra o loop para não repetir a tentativa (no final do loop irá liberar o downloader para não bugar a aplicação caso necessite realizar os downloads novamente)
                    retry = false;
                }
                else
                {
                    //Pausa um pouco antes de realizar uma nova tentativa para não sobrecarregar o servidor caso com falha e todos fiquem repetindo no mesmo segundo
                    Debug.Log("tentando de novo");
                    yield return new WaitForSeconds(3);
                }

                //Encerra o download para poder realizar uma nova tentativa
                download.Dispose();

                //Confere se chegou no último loop
                if (!retry)
                {
                    //Informa que o download foi encerrado
                    isDoneDownloading = true;

                    //Libera novamente o botão de download para o usuário caso aconteça alguma falha
                    SetupButtonsRedownload(info);
                    StartDownloading();
                    yield break;
                }
            }
            else
            {
                //Encerra o loop para não repetir o download
                retry = false;
            }

            //Só executa isso quando realizar o último loop
            if (!retry)
            {
                //Encerra o download
                download.assetBundle.Unload(false);
                download.Dispose();

                //Atualiza o link no menu informando que o download foi concluído
                switch (info.type)
                {
                    case DownloadType.City:
                        if (info.cityButton != null)
                        {
                            //Atualiza o botão da cidade
                            info.cityButton.UpdateCityDownloaded();
                        }

                        if (info.freeFlightCityButton != null)
                        {
                            info.freeFlightCityButton.UpdateCityDownloaded();
                        }
                        break;
                    case DownloadType.Airplane:
                        if (info.airplaneButton != null)
                        {
                            //Atualiza o botão
                            info.airplaneButton.UpdateAirplaneDownloaded();
                        }
                        break;
                    case DownloadType.Cockpit:
                        //Atualiza o botão do avião para informar que terminou de baixar o modelo do cockpit
                        if (info.airplaneButtonForCockpitDownloads != null)
                        {
                            for (int i = 0; i < info.airplaneButtonForCockpitDownloads.Count; i++)
                            {
                                if (info.airplaneButtonForCockpitDownloads[i] != null)
                                {
                                    info.airplaneButtonForCockpitDownloads[i].MissingCockpitWasDownloaded();
                                }
                            }
                        }
                        break;
                }

                //Remove o item da lista de downlaods
                nextDownloads.Remove(info);

                //Informa que o download foi encerrado
                isDoneDownloading = true;

                //Continua baixando o próximo download da lista
                if (nextDownloads.Count > 0)
                {
                    StartDownloading();
                }
            }
        }
    }

    /// <summary>
    /// Busca a URL da downlaod request no serviço
    /// </summary>
    IEnumerator GetDownloadBundleUrl(DownloadsInfo info)
    {
        //Requisita o link da instalação
        info.purchaseToken = PlayerPrefsHelper.GetItemReceipt(info.productId);


        string token = string.Empty;
        if (info.store == "AndroidGooglePlay" && info.purchaseToken != string.Empty)
        {
            /* Formato do Recibo de compra: JSON com o campo "Payload", que contém o "purchaseToken" escapado */
            token = info.purchaseToken.Substring(info.purchaseToken.IndexOf("purchaseToken\\\":\\\"") + 18);
            token = token.Substring(0, token.IndexOf("\\\"}"));
        }
        else
        {
            token = info.purchaseToken;
        }

        //Padroniza os nomes das pastas do CDN retomados pelo servidor de download
        string productType;
        switch (info.type)
        {
            case DownloadType.Airplane:
                productType = "airplanes";
                break;
            case DownloadType.City:
                productType = "cities";
                break;
            default:
                productType = "cockpits";
                break;
        }

        //Monta os parâmetros para o servidor identificar o modelo requisitado
        string parameters = "x=" + DateTime.Now.ToFileTimeUtc() +
                            "&textureFormat=" + PublishSettingsController.publishingPlatform.textureType.ToString() +
                            "&packageName=" + info.packageName +
                            "&productId=" + info.productId +
                            "&token=" + token +
                            "&store=" + info.store +
                            "&file=" + info.file +
                            "&version=" + PublishSettingsController.publishingPlatform.applicationVersion +
                            "&productType=" + productType;

        //Converte os parâmetros para a url para poder enviar
        string requestUrl = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(parameters));

        WWWForm fileUrlForm = new WWWForm();
        fileUrlForm.AddField("c", requestUrl);
        WWW fileUrl = new WWW("http://download.example/service.asmx/GetLink", fileUrlForm);

        //Espera o retorno do serviço informando a localização da instalação do modelo solicitado
        while (!fileUrl.isDone && fileUrl.error == null)
        {
            yield return null;
        }

        //Confere se existe algum problema na hora de requisitar o modelo no webservice
        if (fileUrl.error != null)
        {
            fileUrl.Dispose();

            //Confere se está no menu para mostrar a mensagem de erro. Caso contrário apenas aborta o processo sem mostrar nada
            if (FindObjectOfType<MenuController>() != null)
            {
                FindObjectOfType<MenuController>().ShowErrorMessage("Error downloading game files. Please try again later or contact us at help@studio.example");
            }

            //Libera novamente o botão de download para o usuário caso aconteça alguma falha
            isDoneDownloading = true;
            SetupButtonsRedownload(info);

            //Remove o item da lista de downlaods
            nextDownloads.Remove(info);
            StartDownloading();

            yield break;
        }

        //Armazena o resultado na variável
        info.downloadLink = System.Text.Encoding.UTF8.GetString(fileUrl.bytes);

        //Conserta no texto para não enviar o & e sim o símbolo apropriado
        info.downloadLink = info.downloadLink.Replace("&amp;", "&");

        //Finaliza o DOWNLOAD
        fileUrl.Dispose();

        //Exclui tudo o que não é o endereço de instalação
        info.downloadLink = info.downloadLink.Substring(info.downloadLink.LastIndexOf("http://"));
        info.downloadLink = info.downloadLink.Substring(0, info.downloadLink.IndexOf("</string>"));
        Debug.Log("DOWNLOAD URL: " + info.downloadLink);

        //Começa o download do asset
        StartCoroutine(DownloadAssetBundle(info));
    }

    /// <summary>
    /// Libera o botão de download e atualizar o estado do item caso aconteça alguma falha.
    /// </summary>
    /// <param name="info"></param>
    void SetupButtonsRedownload(DownloadsInfo info)
    {
        if (info.type == DownloadType.City)
        {
            if (info.cityButton != null)
            {
                info.cityButton.SetItemPurchased();
            }

            if (info.freeFlightCityButton != null)
            {
                info.freeFlightCityButton.SetItemPurchased();
            }
        }
        else if (info.airplaneButton != null)
        {
            info.airplaneButton.SetItemPurchased();
        }
    }

    ///
    /// Confere se o no móvel está com internet
    ///
    public static bool InternetStatus()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        { return false; }
        else
        { return true; }
    }
}
