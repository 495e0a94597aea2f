/*
 * Maps each StringResources identifier to its English display text through one static switch, with
 * no shared state and no required call order. Most identifiers return a short literal label. A few
 * return long multi-paragraph bodies that embed CRLF line breaks and inline rich-text tags. A few
 * return composite format strings with numbered placeholders that the caller fills through
 * string.Format. Some identifiers map to string.Empty, NULL has its own marker text, and any
 * identifier without a case reaches default, which returns the identifier's name in square
 * brackets.
 */
using System;

namespace Assets.Resources.StringResources
{
    /// <summary>
    /// Класс английских строк, используемых в приложении.
    /// </summary>
    public static class StringResourcesEng
    {
        /// <summary>
        /// Возвращает английскую строку из списка строк по требуемому идентификатору.
        /// </summary>
        /// <param name="res">Идентификатор нужной строки.</param>
        /// <returns>Английская строка, соотвествующая идентификатору.</returns>
        public static string GetResource(StringResources res)
        {
            // Every case returns at once, so no case falls through to the next and their order
            // does not affect the result. C# forbids duplicate case labels, so each identifier
            // resolves to exactly one text. A new StringResources member without a case here
            // causes no error: it reaches default and shows its bracketed name instead of English
            // text.
            switch (res)
            {
                // NULL gets a fixed marker text rather than the bracketed fallback. A caller
                // passing this identifier therefore sees a recognisable string instead of a blank
                // label or "[NULL]".
                case StringResources.NULL: return "StringResourceNULL";
                // Autodetect returns a hyphenated label that differs from the plain "Auto"
                // returned for Auto further down. The two identifiers are separate entries and do
                // not share text.
                case StringResources.Autodetect: return "Auto-detection";
                case StringResources.Settings: return "Settings";
                case StringResources.AppName: return "Bank of Russia Banknotes";
                case StringResources.AboutBnk: return "About banknote";
                // Look, Magnify, Tilt and Feel name the four ways a feature is checked. The same
                // four modes appear again in the ...ActionHelp texts and the Dynamic... labels
                // below, so a wording change here usually needs matching changes there.
                case StringResources.LumenSign: return "Look";
                case StringResources.LoupeSign: return "Magnify";
                case StringResources.InclineSign: return "Tilt";
                case StringResources.TouchSign: return "Feel";
                case StringResources.CheckSign: return "Check";
                // MoveCameraOnBnk returns only the plain prompt. SignCheckHelp1Text further down
                // repeats this sentence and adds an alignment line; the two are independent
                // entries, so editing one does not change the other.
                case StringResources.MoveCameraOnBnk: return "Point the camera at the banknote";
                // Returns string.Empty instead of going to default, so the caller gets blank text
                // rather than a bracketed identifier name. The same holds for every later case
                // that returns string.Empty.
                case StringResources.AlignFrameWithBnk: return string.Empty;
                case StringResources.AppNotAcceptSign: return string.Empty;
                case StringResources.NotShowAny: return "Do not show again";
                case StringResources.Description: return "Description";
                // The identifier names and the texts do not line up word for word: Audio gives
                // "Audio recognition" and Action gives "Action". To find where a visible label
                // comes from, search by its text rather than by guessing the identifier.
                case StringResources.Audio: return "Audio recognition";
                case StringResources.Action: return "Action";
                case StringResources.Frames: return string.Empty;
                case StringResources.Relief: return string.Empty;
                case StringResources.SignsOfAuthenticity: return "Security features";
                case StringResources.Language: return "Language";
                // Returns the name of this table's own language, written in English.
                case StringResources.CurrentLanguage: return "English";
                case StringResources.NightMode: return "Night mode";
                case StringResources.AutoRotate: return "Auto-rotate";
                case StringResources.ShowHelps: return "Tips";
                case StringResources.HowCheckAuthenticity: return "How to determine the authenticity of a banknote";
                case StringResources.Instruction: return "Instruction";
                case StringResources.License: return "License Agreement and operational conditions";
                case StringResources.AboutApp: return "About the app";
                // The four ...ImagePath identifiers return string.Empty in this table, so code
                // that reads the result as a path gets an empty string here, not a path.
                case StringResources.MoveCameraOnBanknoteImagePath: return string.Empty;
                case StringResources.SignAcceptedImagePath: return string.Empty;
                case StringResources.SignNotAcceptedImagePath: return string.Empty;
                case StringResources.BanknoteNotFoundImagePath: return string.Empty;
                case StringResources.Rub2000: return string.Empty;
                case StringResources.Rub200: return string.Empty;
                case StringResources.BnkDescription: return "Bank of Russia note";
                // Camera maps to "Recognize" and AutoDetectDescription maps to "Banknote
                // recognition". As with Audio, the identifier does not predict the wording.
                case StringResources.Camera: return "Recognize";
                case StringResources.AutoDetectDescription: return "Banknote recognition";
                case StringResources.AppSettingsDescription: return string.Empty;
                case StringResources.GalrimexLogoImage: return string.Empty;
                case StringResources.ExploreTheBanknote: return string.Empty;
                // The capitals are part of the literal and no casing transform happens in this
                // method. AnotherBanknote below is written the same way.
                case StringResources.DetermineNominalBanknote: return "RECOGNIZE THE BANKNOTE";
                case StringResources.Continue: return "Continue";
                case StringResources.View: return string.Empty;
                case StringResources.Manual: return string.Empty;
                case StringResources.AboutAppDescription:
                    // Built from adjacent literals joined with +, so the breaks between source
                    // lines add nothing; paragraph breaks come only from the embedded CRLF pairs.
                    // The result has seven lines. The last two carry color, underline and link tag
                    // pairs, with each link id quoted by escaped double quotes. The tags stay
                    // inside the returned string and are left to whatever renders it. Several
                    // fragments start with a space so words stay apart when the literals are
                    // joined.
                    return "Bank of Russia Banknotes\r\n" +
                        "v. 1.1.0\r\n" +
                        "This mobile app contains information that helps you" +
                        " to independently determine the authenticity of the Bank of Russia" +
                        " banknotes in circulation in the Russian Federation, without using specialized equipment.\r\n" +
                        "The app provides an opportunity to scan the visual image of the Bank of Russia note" +
                        " with the help of a mobile device camera, determines the" +
                        " denomination and the year of modification of the submitted banknote," +
                        " determines the presence of some security features on the 1000 and 5000 ruble" +
                        " banknote, modification of 2010, and the 2000 ruble banknote of 2017, demonstrates public security" +
                        " features of the banknote checked against the light," +
                        " under a magnifying glass, by feel or" +
                        " by changing the angle of view in an animated interactive form.\r\n" +
                        "The application does not guarantee the accuracy of" +
                        " authentication of banknotes.\r\n" +
                        "Learn more about Russian banknotes and coins on the" +
                        " <color=#0000FF><u><link=\"EngWelrorelBanknotesLink\">Bank of Russia" +
                        "</link></u></color> website.\r\n" +
                        "Developed by <color=#0000FF><u><link=\"EngGalrimexLink\">JSC \"Galrimex\"" +
                        "</link></u></color> for the" +
                        " <color=#0000FF><u><link=\"EngWelrorelLink\">Bank of Russia</link></u></color>.";
                // The four ...ActionHelp texts give the gesture for each check mode in the same
                // order as LumenSign, LoupeSign, InclineSign and TouchSign above: hold the device
                // up to the light, drag the magnifying area, tilt the device, and touch to feel a
                // vibration.
                case StringResources.LumenSignActionHelp:
                    return "Hold up your device to look at the image of security feature against the light.";
                case StringResources.LoupeSignActionHelp:
                    // The sentence is split across two literals. The leading space of the second
                    // literal supplies the gap between "image" and "of", and deleting it would
                    // join the two words.
                    return "Move the magnifying area on the screen to look at the enlarged image" +
                        " of the security feature.";
                case StringResources.InclineSignActionHelp:
                    // Unlike its neighbours, this help text is a single literal with no
                    // continuation line.
                    return "Tilt your device to look at the security feature when changing the angle of view.";
                case StringResources.TouchSignActionHelp:
                    // The second literal begins with a space, so the joined text reads "imitating
                    // the tactile effect". Without that space, "imitating" and "the" would run
                    // together.
                    return "Touch the selected image of the security feature. Your device will vibrate imitating" +
                        " the tactile effect.";
                // Rub and Rubles both return the same lower-case "rubles", so in this table either
                // identifier gives identical text.
                case StringResources.Rub: return "rubles";
                case StringResources.Hide: return "Hide";
                case StringResources.RotateBanknote: return string.Empty;
                case StringResources.HowItWork: return string.Empty;
                case StringResources.Debug: return "Debug";
                case StringResources.Auto: return "Auto";
                case StringResources.Rubles: return "rubles";
                case StringResources.IdentifyBanknote: return string.Empty;
                case StringResources.NotAccessToTheCamera: 
                    // A CRLF separates the error headline from the instruction, so the message
                    // forms two lines wherever line breaks are honoured.
                    return "Camera start error!\r\nYou must grant access to the camera in the device settings for this application";
                // The Dynamic... labels put "Check by" before the same four check modes, mirroring
                // Look, Magnify, Tilt and Feel above.
                case StringResources.DynamicLumenSign: return "Check by looking";
                case StringResources.DynamicLoupeSign: return "Check by magnifying";
                case StringResources.DynamicInclineSign: return "Check by tilting";
                case StringResources.DynamicTouchSign: return "Check by feeling";
                case StringResources.Support: return "Support";
                case StringResources.MainPage: return "Home";
                case StringResources.InfoPage: return "Info";
                case StringResources.GoToBanknote: return "View banknote";
                case StringResources.RecognizeResult: return "Recognize result";
                // The embedded CRLF fixes the break after "Learn about" within the string itself,
                // independent of the space the label gets.
                case StringResources.BanknoteSigns: return "Learn about\r\nthe features";
                case StringResources.AppNotAcceptSignLong: 
                    // This is the one-line form of the notice. AppNotAcceptSignLongLine1 and
                    // AppNotAcceptSignLongLine2 further down split the same sentence into two
                    // identifiers.
                    return "The application does not check banknotes for authenticity";
                case StringResources.AnotherBanknote: return "ANOTHER BANKNOTE";
                case StringResources.Accept: return "Agree";
                case StringResources.NotAccept: return "Do not agree";
                case StringResources.LicenseAgreementText:
                    // The longest text in the table. It has a title and section headings marked
                    // with size and bold tags, paragraphs separated by CRLF, and bulleted lists
                    // written as CRLF, four spaces and a bullet. It also contains several link
                    // tags with escaped quoted ids. Many fragments begin or end with a space so
                    // words stay apart when joined. Curly quotes, apostrophes and other non-ASCII
                    // characters are literal text, so the source file must be stored in an
                    // encoding that keeps them.
                    return 
                        "<size=80><b>License Agreement</b></size>\r\n" +
                        "<b>1 General provisions of the License Agreement</b>" +
                        "\r\nThe mobile app “Bank of Russia Banknotes” (hereinafter the Application) is provided free of charge by the Bank of Russia (hereinafter the Rightholder)." +
                        " The Application is distributed through the official app stores of mobile platforms." +
                        "\r\nAny intellectual property rights relating to the Application belong to the Rightholder." +
                        " This License Agreement (hereinafter the Agreement) cannot be considered as a refusal of the Rightholder from its intellectual property rights in any jurisdiction." +
                        "\r\nThe Agreement establishes the requirements, conditions and rules of use by any person (hereinafter the User) of the Application and its capabilities." +
                        "\r\nThis Agreement is an offer as defined by Article 435 of the Civil Code of the Russian Federation. Any use of the Application means full and unconditional acceptance by the User of all the terms of this Agreement." +
                        " By copying the Application, installing it on a mobile device (smartphone or tablet) or using the Application in any other manner the User expresses his/her full and unconditional consent to" +
                        " all the requirements, terms and conditions of the Agreement." +
                        " The use of the Application is acceptable exclusively on the terms of this Agreement." +
                        "\r\nIf the User does not accept the terms of the Agreement in full and has no intention to observe them, the User has no right to use the Application for any purpose." +
                        " The use of the Application with infringement or non-fulfillment of any of the conditions, requirements or terms of the Agreement is prohibited." +
                        "\r\nThe functionality of the Application is developed using the Vuforia tool. The use of this Application means" +
                        " that the User is the end-user of the software application based on Vuforia and gives his/her consent to collection, storage and use of" +
                        " statistical data and, if applicable, images of the camera's field of view from the software by the company PTC INC. and its branches, and service providers, as well as transmission of statistical data (and images of the camera's field of view, if applicable) between the PTC INC. and its branches, and service providers (which may be located in the United States or in other countries)," +
                        " in any case in order to" +
                        " (a) provide software and services, (b) facilitate the provision of new products, updates, widening of technical capabilities and other services, (c) improve services, technologies, software and other products, and (d) provide new products, services or technologies to PTC INC. customers or its branches." +
                        "\r\nUsing this Application, the User confirms that he/she is informed about the risks of using camera-based applications while driving, walking and in other situations stemming from distraction of attention or disorientation from real situations." +
                        "\r\nThis Agreement shall come into force from the moment when the User accepts conditions while running the Application for the first time and shall be valid for an unlimited period of time." +
                        "\r\nThe Rightholder grants to the User, and the User accepts a limited non-commercial personal non-exclusive license not transferable and with no right to sublicense to use the Application" +
                        " on a mobile device (smartphone or tablet) which the User owns or disposes of." +
                        " This license is transferred only on the terms and conditions set forth in the text of this Agreement." +
                        " Violation by the User of the requirements, conditions," +
                        " and rules of this Agreement automatically leads to the cancellation" +
                        " of the License and the Agreement." +
                        "\r\nThe User has the right to:" +
                        "\r\n    • use the Application free of charge for personal use not connected with obtaining commercial profits;" +
                        "\r\n    • contact the Rightholder in order to resolve issues related to the use of the Application through the mobile application page in the Google Play official app stores for Android platform mobile devices or the App Store for iOS mobile devices." +
                        "\r\nThe User has no right to copy and distribute the Application or its parts for commercial purposes without the written consent" +
                        " of the Rightholder. Without the prior written consent of the Rightholder, the User has no right to:" +
                        "\r\n    • modify in any way, integrate into other software" +
                        " or create a revised version" +
                        " of any part" +
                        " of the Application;" +
                        "\r\n    • copy and distribute the Application in the interests of third parties;" +
                        "\r\n    • decompile, process the Application, attempt to acquire the initial code or the Content of the Application (any information-significant content of the information resource, including in the form of texts," +
                        " graphic files, photos, videos, audios) (hereinafter the Content)." +
                        "\r\nNo Content can be copied (reproduced), processed, distributed, published, downloaded, transmitted, sold or otherwise used in whole or in part" +
                        " without the prior permission of the Rightholder," +
                        " unless the Rightholder has explicitly expressed" +
                        " his/her consent to the free use of" +
                        " the material by any person, except for the cases" +
                        " established by the current legislation" +
                        " of the Russian Federation." +
                        "\r\nThe use of the Content, to which the User has access only for personal non-commercial use, is allowed provided that all the copyrights" +
                        " or other notices of authorship are retained," +
                        " the name of the Rightholder remains unchanged, and the product remains unchanged." +
                        "\r\nThe Application is provided without" +
                        " any warranty expressed or implied with respect to the error-free and troubleproof operation of the Application" +
                        " or its" +
                        " individual components and functions." +
                        " The Rightholder does not guarantee that the Application" +
                        " will meet the User's expectations." +
                        "\r\nUnder no circumstances will the Rightholder be liable to the User or any third parties for any direct, indirect, unintentional damage, including lost profits or lost data," +
                        " damage to honor, dignity or business reputation" +
                        " caused by the use or inability to use" +
                        " the Application." +
                        "\r\nThe output data of the Application corresponds to the age rating “3+” for Android-devices " +
                        "and “4+” for iOS-devices (suitable for all age groups)." +
                        "\r\nThe Rightholder has no obligation to provide support (including when the User appeals through the mobile application’s page in official app stores), maintenance, updates, modifications and new versions of the Application in accordance with this Agreement." +
                        " If an update for the Application is put out, the new version is installed on a mobile device (smartphone or tablet) via the official application stores of mobile platform." +
                        " This Agreement applies to all updates and new versions of the Application. By agreeing to the installation" +
                        " of an update or a new version of the Application, the User accepts the terms of this Agreement for the corresponding updates and new versions of the Application if the update and the installation of a new version are not accompanied by another Agreement." +
                        "\r\nThe Rightholder reserves the right to make changes to the Agreement, which comes into effect from the moment of publication." +
                        " The text of the current version of the Agreement is available on " +
                        "<color=#0000FF><u><link=\"WelrorelLicenseLinkEng\">the Bank of Russia website</link></u></color>.\r\nThe Rightholder does" +
                        " not accept" +
                        " counteroffers" +
                        " from the User regarding changes to this Agreement." +
                        "\r\nIn the" +
                        " event of" +
                        " any dispute or disagreement arising out of the implementation" +
                        " of" +
                        " this Agreement," +
                        " the User and the Rightholder will make every effort to resolve them by negotiations. In the event when disputes are not resolved by negotiations," +
                        " disputes shall be resolved in the appropriate competent court at the location of the Bank of Russia in accordance with the current legislation of the Russian Federation." +
                        "\r\n<b>2 Privacy Policy of the User</b>" +
                        "\r\nThe Rightholder guarantees that the Application does not collect, transmit or process any personal data of the User." +
                        " If an Application error occurs, a technical report is generated containing the following information regarding the device used:" +
                        "\r\n    • model of the mobile device;" +
                        "\r\n    • mobile platform installed on the mobile device." +
                        "\r\nThe technical report is sent in accordance with the rules" +
                        " of a mobile platform installed on the User's device." +
                        "\r\nThe User’s feedback posted in the official app stores of mobile platforms is not considered to be confidential information and can be used by the Rightholder without restrictions." +
                        "\r\n<size=80><b>Operating conditions</b></size>" +
                        "\r\n<b>1 Identification of the denomination and the year of a banknote (or its modification)</b>" +
                        "\r\nThe Application provides information on the security features of banknotes currently in circulation and allows to obtain information about the denomination and the year of a banknote (or its modification), and its security features based on the image corresponding to a Bank of Russia note." +
                        "\r\nThe term “recognition” in the Application means the identification of the denomination and the year of a banknote (or its modification) based on the image corresponding to a Bank of Russia note in circulation. The probability of correct identification of the year of the banknote (or its modification)" +
                        " is not less than 90%, provided that the following conditions are followed:" +
                        "\r\n    a) The Bank of Russia note presented to the recognition system is not wornout. Criteria for determination of banknotes as unfit are posted on the official " +
                        "<color=#0000FF><u><link=\"WelrorelUnfitLinkEng\">website of the Bank of Russia</link></u></color>." +
                        "\r\n    b) The illumination intensity of the surface of the banknote is not less than 750 lux." +
                        "\r\n    c) Use of a mobile device with minimum technical requirements given in the clause 4." +
                        "\r\nThe Application does not identify banknotes’ modifications of 2001. The recognition result" +
                        " for banknote modifications of 2001 contains information about the denomination of a banknote and the year of modification in the following wording: " +
                        "“banknote of 1997 (and modification of 2001)”." +
                        "\r\nWhen automatic recognition is performed on the reverse side of a 10 ruble banknote, a message is displayed containing banknote denomination" +
                        " and requiring to retry the automatic recognition on the face of the banknote to determine the year of the banknote (or its modification)." +
                        "\r\n<b>2 Determination of some security features presence on a banknote</b>" +
                        "\r\nThe Application has the functionality of determination of some security features presence on a banknote for the 1000 ruble banknotes," +
                        " modification of 2010, the 2000 ruble banknotes of 2017 and the 5000 ruble banknotes, modification of 2010. " +
                        "The Application does not guarantee the verification of authenticity of a banknote." +
                        "\r\nThe function of determination of some security features presence on the 1000 ruble banknotes, modification of 2010, the 2000 ruble banknotes of 2017 and the 5000 ruble banknotes, modification of 2010 provides the following efficiency indicators:" +
                        "\r\n    • FMR (False Match Rate) ≤ 0.025;" +
                        "\r\n    • FNMR (False Non-Match Rate) ≤ 0.10 for banknotes of the indicated denominations having negligible soiling and mechanical damage;" +
                        "\r\n    • FNMR (False Non-Match Rate) ≤ 0.03 for banknotes of specified denominations of the Galrimex quality (fit banknotes with no traces of soiling as well as mechanical damage)." +
                        "\r\nAchievement of these efficiency indicators is possible under the following conditions:" +
                        "\r\n    a) The Bank of Russia note presented to the recognition system is not wornout. Criteria for determination of banknotes as unfit are posted on the official " +
                        "<color=#0000FF><u><link=\"WelrorelUnfitLinkEng\">website of the Bank of Russia</link></u></color>." +
                        "\r\n    b) The illumination intensity of the surface of the banknote is not less than 750 lux." +
                        "\r\n    c) Use of a mobile device with recommended technical requirements given in the clause 4." +
                        "\r\n<b>3 Permissions required for correct functioning of the Application</b>" +
                        "\r\nFor correct functioning of the Application when installing and running the Application the following permissions are required:" +
                        "\r\n    • access to the camera;" +
                        "\r\n    • access to multimedia files on the device;" +
                        "\r\n    • access to the Internet;" +
                        "\r\n    • access to vibration." +
                        "\r\nAccess to the video camera of the mobile device of the User is required to analyze the visual image of a banknote." +
                        "\r\nAccess to multimedia files on the device is required to store and display the content of the Application." +
                        "\r\nAccess to the Internet is required to follow hyperlinks in the Application. The Application interacts with a web browser installed" +
                        " on the User's mobile device to" +
                        " open links." +
                        "\r\nAccess to vibration is used to demonstrate security features that are checked by physical contact." +
                        "\r\n<b>4 Technical requirements for mobile devices</b>" +
                        "\r\nMinimum technical requirements for mobile devices (smartphones or tablets) to run the Application are:" +
                        "\r\n    a) 4-core processor with frequency of 1 GHz for Android-devices, and a 2-core processor with frequency of 1 GHz for Apple-devices;" +
                        "\r\n    b) RAM (Random Access Memory): 1 GB and higher;" +
                        "\r\n    c) free permanent memory capacity on a device: not less than 300 MB;" +
                        "\r\n    d) camera resolution not less than 5 mp and autofocus for the function of identification of the denomination and the year of a banknote (or its modification) / " +
                        "camera resolution not less than 8 mp with autofocus and flash for the function" +
                        " of determination of some security features presence on a banknote;" +
                        "\r\n    e) screen resolution: 800х480 and higher;" +
                        "\r\n    f) accelerometer;" +
                        "\r\n    g) Android operating system version 4.4 or higher, iOS version 9 or higher." +
                        "\r\nRecommended technical requirements for mobile devices (smartphones or tablets) to run the Application including determination of some" +
                        " security features presence" +
                        " on a banknote with given efficiency indicators are:" +
                        "\r\n    a) 8-core processor with frequency of 1.5 GHz for Android-devices, and a 2-core processor with  frequency of 1.3 GHz for Apple-devices;" +
                        "\r\n    b) RAM: 2 GB or higher;" +
                        "\r\n    c) free permanent memory capacity on a device: not less than 300 MB;" +
                        "\r\n    d) camera resolution not less than 12 mp with autofocus and flash;" +
                        "\r\n    e) screen resolution: 800х480 and higher;" +
                        "\r\n    f) accelerometer;" +
                        "\r\n    g) magnetometer (compass);" +
                        "\r\n    h) Android operating system version 6 or higher, iOS version 10 or higher." +
                        "\r\nTo provide an optimal size of control elements of the Application it is recommended to use a mobile device with a touch screen diagonal not less than 4.5”." +
                        "\r\nIn case of excessive heating of the mobile device, it is recommended to stop the Application until the mobile device cools down in order to avoid incorrect functioning of the Application." +
                        "\r\nThe User bears full responsibility for the functioning of the Application and the mobile device in whole if technical characteristics of the mobile device on which the mobile Application is installed are lower than minimum technical requirements.";
                // Short label; after the long agreement text above, the remaining cases are mostly
                // one-line labels and a few formatted bodies.
                case StringResources.Feedback: return "Feedback";
                case StringResources.SignCheckRecomendationsText:
                    // Lists the four check modes, then gives one bulleted group per mode, then a
                    // closing recommendation. Each bullet is four spaces, a bullet and the item,
                    // ended by CRLF. Some literals begin with the CRLF instead of ending the
                    // previous literal, which yields the same joined text. The phrase in
                    // guillemets contains Cyrillic characters, which the file's encoding must
                    // preserve.
                    return "The Bank of Russia banknotes comprise four types of public security" +
                        " features, " +
                        " which differ in the way they are checked:\r\n" +
                        "    • against the light;\r\n" +
                        "    • with a magnifying glass;\r\n" +
                        "    • by tilting;\r\n" +
                        "    • by feeling.\r\n" +
                        "The elements checked against the light include:\r\n" +
                        "    • water mark;\r\n" +
                        "    • security thread;\r\n" +
                        "    • see-through images;\r\n" +
                        "    • microperforation.\r\n" +
                        "With a magnifying glass you can see microtexts and micro-images on the banknote.\r\n" +
                        "Some security features become visible or change their appearance when you tilt the banknote or change the" +
                        " viewing angle." +
                        "\r\nThese include:\r\n" +
                        "    • multi-coloured element;\r\n" +
                        "    • latent image;\r\n" +
                        "    • element, printed with optically variable ink;\r\n" +
                        "    • image on the security thread;\r\n" +
                        "    • hologram.\r\n" +
                        "The banknotes also contain elements with raised relief checked by feel:" +
                        "\r\n    • the text «БИЛЕТ БАНКА РОССИИ» (Bank of Russia Banknote);\r\n" +
                        "    • marks for the visually impaired;\r\n" +
                        "    • line marks and fine lines at the edges of the banknote." +
                        "\r\nTo reliably determine the authenticity of the banknote, at least three security elements must be checked. It is advisable to check different types of security features."; 
                case StringResources.TryItYourself: return "Try it yourself";
                case StringResources.DisplayOrientaion: return "Display orientation";
                case StringResources.Portrait: return "Portrait";
                case StringResources.Landscape: return "Landscape";
                // AppHelp1 through AppHelp12 are twelve separate hint texts, and only AppHelp1
                // contains a CRLF. That CRLF follows the sentence-ending period and a trailing
                // space, so the second line starts with "Tap".
                case StringResources.AppHelp1: return "Scroll the banknotes with your finger. \r\nTap the banknote to learn the details";
                case StringResources.AppHelp2: return "Tap to automatically define the denomination and modification year of the banknote";
                case StringResources.AppHelp3: return "Tap to choose the modification year of the banknote";
                case StringResources.AppHelp4: return "Tap to select the security features of the required type";
                case StringResources.AppHelp5: return "Select the security feature to see it in detail";
                case StringResources.AppHelp6: return "Tap to listen to the information";
                case StringResources.AppHelp7: return "See how the security feature becomes visible on the banknote";
                case StringResources.AppHelp8: return "Tap to display the security feature by yourself";
                case StringResources.AppHelp9: return "Tap to listen to the result of the banknote recognition";
                case StringResources.AppHelp10: return "Tap to see the banknote in detail";
                case StringResources.AppHelp11: return "Tap to recognise another banknote automatically";
                case StringResources.AppHelp12: return "Tap to define some security features on the banknote";
                case StringResources.Next: return "Next";
                // Holds the placeholders {0} and {1}. Passed to string.Format with 2 and 5, it
                // gives "Step 2 of 5". With fewer than two arguments, string.Format throws
                // FormatException. Shown without formatting, the braces and digits appear
                // literally.
                case StringResources.StepOf: return "Step {0} of {1}";
                case StringResources.OpenLinkInBrowser: return "Open this link in a browser?";
                case StringResources.Yes: return "Yes";
                case StringResources.No: return "No";
                // The doubled CRLF leaves an empty line between the denomination line and the
                // instruction to turn the banknote over.
                case StringResources.Bnk10RubBackTurnOver: return "The 10 ruble banknote.\r\n\r\nTurn over the banknote to identify the modification year of the banknote";
                // Line1 and Line2 together carry the text of AppNotAcceptSignLong. "The
                // application does not check" + " " + "banknotes for authenticity" gives exactly
                // that longer string, so an edit to either form needs a matching edit to the
                // other.
                case StringResources.AppNotAcceptSignLongLine1: return "The application does not check";
                case StringResources.AppNotAcceptSignLongLine2: return "banknotes for authenticity";
                case StringResources.OpenAppSettings: return "Open settings";
                case StringResources.NotAccesToCameraAndFiles: 
                    // The three NotAcces... messages share the same headline and CRLF. They differ
                    // only in whether they name the camera, the file system, or both.
                    return "Feature is not available.\r\nProvide access to camera and file system in settings of the device";
                case StringResources.NotAccesToCamera: return "Feature is not available.\r\nProvide access to camera in settings of the device";
                case StringResources.NotAccesToFiles: 
                    return "Feature is not available.\r\nProvide access to file system in settings of the device";
                case StringResources.BnkNominalAndModificationFound: 
                    return "The denomination and the year of modification of the banknote are defined";
                case StringResources.CheckSignBtnText: return "Define the features";
                case StringResources.SearchSignFeatures: return "Search for security features";
                // A shorter variant of the disclaimer sentence that also appears inside
                // AboutAppDescription. The two are separate literals.
                case StringResources.AppNotGarantSignCheck: return "The application does not guarantee the accuracy of authentication";
                case StringResources.SignsDefined: return "Security features are defined";
                case StringResources.SignsNotDefined: return "Security features are not defined";
                // TryAgain and Repeat are distinct identifiers with different texts, "Try again"
                // and "Retry".
                case StringResources.TryAgain: return "Try again";
                case StringResources.Repeat: return "Retry";
                case StringResources.SignCheckHelp1Text:
                    // The CRLF places the alignment instruction on its own line below "Point the
                    // camera at the banknote.".
                    return "Point the camera at the banknote.\r\nAlign the image outline and the frame with the banknote";
                case StringResources.SignCheckHelp24Text:
                    // SignCheckHelp24Text is used as the identifier stands. It returns a single
                    // sentence with no line break.
                    return "Tap to take a picture of the banknote";
                case StringResources.SignCheckHelp3Text:
                    return "Tilt your telephone and align the frame with the banknote";
                case StringResources.FeaturesSearchResult: return "Security features search result";
                case StringResources.Close: return "Close";
                case StringResources.TryAgainResultInfoText:
                    // Five possible reasons follow the plain heading. Each reason line is four
                    // spaces, a bullet and an indent tag pair around the text. CRLF separates the
                    // lines, and none follows the last one.
                    return "Possible reasons:\r\n" +
                        "    •<indent=100>The frame and the outline of the image are not aligned properly.</indent>\r\n" +
                        "    •<indent=100>Image was out of focus and blurred.</indent>\r\n" +
                        "    •<indent=100>Low-light conditions.</indent>\r\n" +
                        "    •<indent=100>The camera does not meet the recommended technical requirements (12 megapixels, autofocus and a flash).</indent>\r\n" +
                        "    •<indent=100>The banknote is in poor condition (soiled, torn or otherwise damaged).</indent>";
                case StringResources.NegResultInfoText:
                    // Repeats the same five reasons as TryAgainResultInfoText. Here the heading is
                    // wrapped in bold tags, and after the last reason a CRLF and a closing
                    // sentence are added. Keep the two lists in step when editing either.
                    return "<b>Possible reasons:</b>\r\n" +
                        "    •<indent=100>The frame and the outline of the image are not aligned properly.</indent>\r\n" +
                        "    •<indent=100>Image was out of focus and blurred.</indent>\r\n" +
                        "    •<indent=100>Low-light conditions.</indent>\r\n" +
                        "    •<indent=100>The camera does not meet the recommended technical requirements (12 megapixels, autofocus and a flash).</indent>\r\n" +
                        "    •<indent=100>The banknote is in poor condition (soiled, torn or otherwise damaged).</indent>\r\n" +
                        "If none of the above reasons applies, please contact any commercial bank to submit your banknote to the Bank of Russia for examination.";
                case StringResources.BnkNotFound: return "Failed to identify a banknote";
                case StringResources.BnkModificationWarningText: 
                    // The placeholders {0} and {1} take the denomination and the modification
                    // year. For example, string.Format(text, 1000, 2010) ends with "the 1000 ruble
                    // banknote, modification of 2010". The second literal starts with a space so
                    // "the" and the number stay apart.
                    return "Failed to identify a banknote.\r\nThe search for security features is available for the front side of the" +
                        " {0} ruble banknote, modification of {1}";
                case StringResources.BnkWarningText:
                    // Same text as BnkModificationWarningText without the year, so only {0} is
                    // used. string.Format(text, 2000) ends with "the 2000 ruble banknote", and any
                    // extra argument is ignored by string.Format.
                    return "Failed to identify a banknote.\r\nThe search for security features is available for the front side of the" +
                    " {0} ruble banknote";
                // Any identifier without a case ends here and returns its enum name in brackets,
                // so a member named Foo gives "[Foo]". An integer cast to the enum that matches no
                // member has no name, so for a plain enum ToString yields the digits, and
                // (StringResources)999 gives "[999]". Nothing in this path throws, so a missing
                // entry shows up only as visible bracketed text.
                default: return string.Format("[{0}]", res.ToString());
            }
        }
    }
}
