/*
 * Maps each member of the StringResources enum to its Russian-language display text through one
 * switch in GetResource. The class has no fields and no state, so callers can ask for any key in
 * any order. Most cases return a short label, button caption or hint. A few return long texts
 * built by joining constant pieces, and these carry TextMeshPro rich-text tags such as <b>,
 * <size>, <indent>, <color>, <u> and <link>. Several texts hold {0} or {1} placeholders and must
 * go through string.Format with matching arguments. Any value without its own case reaches the
 * default branch, which returns the value's name in square brackets.
 */
using UnityEngine;

namespace Assets.Resources.StringResources {
    /// <summary>
    /// The class is static and has no fields, so it keeps no cache. Each lookup runs the switch
    /// again. Every return value except the default branch's is a literal or a constant expression,
    /// so no text is assembled during a call.
    /// </summary>
    public static class StringResourcesRus {
        /// <summary>
        /// The switch compares res against each case label. C# rejects duplicate case labels, so
        /// each enum member maps to at most one text here. A new enum member still compiles without
        /// a case: it falls through to default and appears on screen as, for example,
        /// "[NewMember]". A value outside the enum's defined members also reaches default. For
        /// instance, (StringResources)999, if 999 is not a defined value, becomes "[999]", because
        /// Enum.ToString falls back to the number when no name matches.
        /// </summary>
        public static string GetResource(StringResources res) {
            switch (res) {
                // NULL returns a fixed, visible marker instead of an empty string. A control bound
                // to this key therefore shows that marker and does not look blank.
                case StringResources.NULL:
                    return "StringResourceNULL";
                // Autodetect and Auto further down are separate keys with separate texts. Editing
                // one leaves the other unchanged.
                case StringResources.Autodetect:
                    return "Автоопределение";
                case StringResources.Settings:
                    return "Настройки";
                // The same title is repeated as the first line of AboutAppDescription. Renaming
                // the app means editing both texts, because neither refers to the other.
                case StringResources.AppName:
                    return "Банкноты Банка России";
                case StringResources.AboutBnk:
                    return "О банкноте";
                // Each of the four sign kinds here (lumen, loupe, incline, touch) appears in three
                // forms in this switch. There is a short label here, a full ActionHelp sentence
                // and a Dynamic "check" phrase further down. Changing the wording for one kind
                // usually means updating all three so they stay consistent.
                case StringResources.LumenSign:
                    return "На просвет";
                case StringResources.LoupeSign:
                    return "С лупой";
                case StringResources.InclineSign:
                    return "При наклоне";
                case StringResources.TouchSign:
                    return "На ощупь";
                case StringResources.CheckSign:
                    return "Проверить";
                case StringResources.MoveCameraOnBnk:
                    return "Наведите камеру на банкноту";
                case StringResources.AlignFrameWithBnk:
                    // This key, like several below, returns an empty string. That differs from the
                    // default branch: text bound to it is blank, not a bracketed key name.
                    return "";
                case StringResources.AppNotAcceptSign:
                    return "";
                case StringResources.NotShowAny:
                    return "Больше не показывать";
                // Description, Audio and Action are independent keys with short labels. None of
                // them carries markup or format placeholders, so they can be edited freely.
                case StringResources.Description:
                    return "Описание";
                case StringResources.Audio:
                    return "Аудио распознавание";
                case StringResources.Action:
                    return "Действие";
                case StringResources.Frames:
                    return "";
                case StringResources.Relief:
                    return "";
                case StringResources.SignsOfAuthenticity:
                    return "Признаки подлинности";
                case StringResources.Language:
                    return "Язык";
                // CurrentLanguage returns the name of this table's own language, written in that
                // language. It does not return a label for some other language.
                case StringResources.CurrentLanguage:
                    return "Русский";
                case StringResources.NightMode:
                    return "Ночной режим";
                case StringResources.AutoRotate:
                    return "Автоповорот";
                case StringResources.ShowHelps:
                    return "Подсказки";
                case StringResources.HowCheckAuthenticity:
                    return "Рекомендации по определению подлинности";
                case StringResources.Instruction:
                    return "Инструкция";
                // The License heading names both parts that LicenseAgreementText contains: the
                // agreement and the operating conditions. Each part also has its own <size=80>
                // heading inside that text. Renaming a part may mean editing both keys.
                case StringResources.License:
                    return "Лицензионное соглашение и условия эксплуатации";
                case StringResources.AboutApp:
                    return "О приложении";
                case StringResources.MoveCameraOnBanknoteImagePath:
                    return "";
                case StringResources.SignAcceptedImagePath:
                    return "";
                case StringResources.SignNotAcceptedImagePath:
                    return "";
                case StringResources.BanknoteNotFoundImagePath:
                    return "";
                case StringResources.Rub2000:
                    return "";
                case StringResources.Rub200:
                    return "";
                case StringResources.BnkDescription:
                    return "Билет банка России";
                case StringResources.Camera:
                    return "Распознать";
                case StringResources.AutoDetectDescription:
                    return "Распознавание банкноты";
                case StringResources.AppSettingsDescription:
                    return "";
                case StringResources.GalrimexLogoImage:
                    return "";
                case StringResources.ExploreTheBanknote:
                    return "";
                case StringResources.DetermineNominalBanknote:
                    // Upper-case captions such as this one are stored already in capitals.
                    // GetResource never changes case, so a caption's casing is set only here. The
                    // same applies to BanknoteSigns, AnotherBanknote and CheckSignBtnText.
                    return "РАСПОЗНАТЬ БАНКНОТУ";
                case StringResources.Continue:
                    return "Продолжить";
                case StringResources.View:
                    return "";
                case StringResources.Manual:
                    return "";
                case StringResources.AboutAppDescription:
                    // Line breaks in this text are written as "\r\n". Each <link="..."> tag wraps
                    // a visible phrase and carries an ID in escaped quotes. TextMeshPro records
                    // that ID for the linked span, while <color=#0000FF> and <u> draw the phrase
                    // blue and underlined. The visible phrase and the ID are independent.
                    // Rewording the phrase keeps the same ID, but renaming an ID changes what
                    // link-handling code receives. Of the three links here, two show the same
                    // phrase but carry different IDs, so their targets are told apart only by ID.
                    return "Банкноты Банка России\r\nВерсия 1.1.0\r\nМобильное приложение содержит информацию, которая поможет самостоятельно определить подлинность банкнот Банка России, находящихся в обращении Российской Федерации, без использования специализированного оборудования.\r\nПриложение предоставляет возможность отсканировать визуальный образ банкноты Банка России при помощи камеры мобильного устройства; определяет номинал и год модификации представленной банкноты, наличие некоторых защитных признаков на банкнотах номиналом 1000 и 5000 рублей модификации 2010 года и 2000 рублей образца 2017 года; демонстрирует в анимированной интерактивной форме проявление публичных защитных признаков банкноты, контролируемых на просвет, при увеличении, на ощупь или при изменении угла наблюдения.\r\nПриложение не гарантирует точность определения подлинности банкнот.\r\nУзнать больше о российских банкнотах и монетах можно на сайте <color=#0000FF><u><link=\"WelrorelBanknotesLink\">Банка России</link></u></color>.\r\nРазработано <color=#0000FF><u><link=\"GalrimexLink\">АО «Velravo»</link></u></color> для <color=#0000FF><u><link=\"WelrorelLink\">Банка России</link></u></color>.";
                // Each ActionHelp text pairs with the sign label of the same kind above, in the
                // same order. Unlike those labels, these are full instructions that end with a
                // period.
                case StringResources.LumenSignActionHelp:
                    return "Поднимите устройство и рассмотрите изображение защитного признака на просвет.";
                case StringResources.LoupeSignActionHelp:
                    return "Перемещайте лупу по экрану и рассматривайте увеличенное изображение защитного признака.";
                case StringResources.InclineSignActionHelp:
                    return "Наклоняйте устройство и рассматривайте проявление защитного признака при изменении угла зрения.";
                case StringResources.TouchSignActionHelp:
                    return "Прикоснитесь к выделенному изображению защитного признака. Устройство будет вибрировать, имитируя тактильный эффект.";
                // Rub and Rubles return identical text but stay separate keys. Editing one does
                // not change the other.
                case StringResources.Rub:
                    return "рублей";
                case StringResources.Hide:
                    return "Скрыть";
                case StringResources.RotateBanknote:
                    return "";
                case StringResources.HowItWork:
                    return "";
                case StringResources.Debug:
                    return "Отладка";
                case StringResources.Auto:
                    return "Авто";
                case StringResources.Rubles:
                    return "рублей";
                case StringResources.IdentifyBanknote:
                    return "У";
                case StringResources.NotAccessToTheCamera:
                    // The "\r\n" splits this error into two lines: the short alert first, then the
                    // instruction about granting camera access in the device settings.
                    return "Ошибка запуска камеры! \r\nНеобходимо предоставить приложению доступ к камере в настройках устройства";
                // The Dynamic texts are imperative "check ..." phrases for the same four sign
                // kinds, in the same order as the short labels and the ActionHelp sentences.
                case StringResources.DynamicLumenSign:
                    return "Проверьте на просвет";
                case StringResources.DynamicLoupeSign:
                    return "Проверьте с лупой";
                case StringResources.DynamicInclineSign:
                    return "Проверьте при наклоне";
                case StringResources.DynamicTouchSign:
                    return "Проверьте на ощупь";
                case StringResources.Support:
                    return "Поддержка";
                case StringResources.MainPage:
                    return "Главная";
                case StringResources.InfoPage:
                    return "Информация";
                case StringResources.GoToBanknote:
                    return "К банкноте";
                case StringResources.RecognizeResult:
                    return "Результат распознавания";
                case StringResources.BanknoteSigns:
                    return "УЗНАТЬ О ПРИЗНАКАХ";
                // This sentence equals AppNotAcceptSignLongLine1 and AppNotAcceptSignLongLine2
                // joined by one space. Those split versions let the same words be laid out on two
                // lines. All three keys must be edited together, or the one-line and two-line
                // forms will read differently.
                case StringResources.AppNotAcceptSignLong:
                    return "Приложение не проверяет подлинность банкнот";
                case StringResources.AnotherBanknote:
                    return "ДРУГАЯ БАНКНОТА";
                // Accept and NotAccept return the positive and negative forms of the same verb.
                // They differ only by the leading particle "Не".
                case StringResources.Accept:
                    return "Принимаю";
                case StringResources.NotAccept:
                    return "Не принимаю";
                case StringResources.LicenseAgreementText:
                    // Every piece after the first starts with "\r\n", and the pieces are joined
                    // with no separator. A new paragraph therefore needs its own leading break, or
                    // it runs on into the previous sentence. Because all the pieces are string
                    // constants, the whole "+" chain is one constant expression, so the text is
                    // not rebuilt on each call. The WelrorelUnfitLink ID appears in two paragraphs,
                    // so tapping either one reports the same link ID. <size=80> and <b> are
                    // TextMeshPro rich-text tags.
                    return "<size=80><b>Лицензионное соглашение</b></size>\r\n" +
                   "<b>1 Основные положения лицензионного соглашения</b>" +
                   "\r\nМобильное приложение «Банкноты Банка России» (далее – Приложение) предоставляется на безвозмездной основе Банком России (далее – Правообладатель). Приложение распространяется через официальные магазины приложений мобильных платформ." +
                   "\r\nЛюбые права на интеллектуальную собственность, касающиеся Приложения, принадлежат Правообладателю. Данное Лицензионное соглашение (далее – Соглашение) не может рассматриваться как отказ Правообладателя от своих прав на интеллектуальную собственность, в какой бы то ни было юрисдикции." +
                   "\r\nСоглашение устанавливает требования, условия и правила использования любым лицом (далее – Пользователь) Приложения и его возможностей. " +
                   "\r\nНастоящее Соглашение представляет собой оферту, в соответствии со ст. 435 Гражданского кодекса Российской Федерации. Любое использование Приложения означает полное и безоговорочное принятие Пользователем всех условий настоящего Соглашения. Копируя Приложение, устанавливая его на свое мобильное устройство (смартфон или планшет), используя Приложение любым образом, Пользователь выражает свое полное и безусловное согласие со всеми требованиями, правилами и условиями Соглашения. Использование Приложения допустимо исключительно на условиях настоящего Соглашения." +
                   "\r\nЕсли Пользователь не принимает условия Соглашения в полном объёме, не имеет намерения их соблюдать, то Пользователь не имеет права использовать Приложение в каких-либо целях. Использование Приложения с нарушением или невыполнением какого-либо из условий, требований, правил Соглашения запрещено. " +
                   "\r\nФункционал Приложения разработан с использованием инструмента разработки Vuforia. Использование данного Приложения означает, что Пользователь является конечным пользователем программного приложения на основе Vuforia и дает согласие на сбор, хранение и использование компанией PTC INC. и ее филиалами и провайдерами услуг статистических данных и, если применимо, изображения области обзора камер из программного обеспечения и передачу статистических данных (и изображений области обзора камеры, если применимо) между PTC INC. и ее филиалами и провайдерам услуг (которые могут находиться в Соединенных Штатах или в других странах), во всяком случае с целями (а) предоставления программного обеспечения и услуг, (б) облегчения предоставления новых продуктов, обновлений, расширения технических возможностей и других услуг, (в) улучшения программного обеспечения, услуг и других продуктов, услуг и технологий, и (г) предоставления новых продуктов, услуг или технологий заказчикам PTC INC. или ее филиалов." +
                   "\r\nИспользуя данное Приложение, Пользователь подтверждает, что он информирован об опасностях использования приложений, основанных на использовании камеры, при вождении, ходьбе и других ситуациях посредством отвлечения внимания или дезориентации от реальных ситуаций." +
                   "\r\nНастоящее Соглашение вступает в силу с момента принятия его условий Пользователем при первом запуске Приложения и действует бессрочно." +
                   "\r\nПравообладатель предоставляет Пользователю, а Пользователь принимает ограниченную некоммерческую персональную неисключительную лицензию без права передачи и сублицензирования на использование Приложения в мобильном устройстве (смартфоне или планшете), которым Пользователь владеет или распоряжается. Данная лицензия передается исключительно на условиях, изложенных в тексте данного Соглашения. Нарушение Пользователем требований, условий, правил данного Соглашения автоматически ведет к аннулированию лицензии и Соглашения." +
                   "\r\nПользователь имеет право:" +
                   "\r\n    • бесплатно пользоваться Приложением в личных целях, не сопряженных с целями получения коммерческой выгоды;" +
                   "\r\n    • обращаться к Правообладателю с целью разрешения вопросов по использованию Приложения посредством страницы мобильного приложения в официальных магазинах приложений Google Play для мобильных устройств на платформе Android или App Store для мобильных устройств на платформе iOS." +
                   "\r\nБез письменного согласия Правообладателя Пользователь не имеет права воспроизводить и распространять Приложение или его части в коммерческих целях. Пользователь не имеет права без предварительного письменного согласия Правообладателя:" +
                   "\r\n    • модифицировать любым образом и интегрировать в другое программное обеспечение, создавать переработанную версию любой части Приложения;" +
                   "\r\n    • копировать и распространять Приложение в интересах третьих лиц;" +
                   "\r\n    • декомпилировать, перерабатывать Приложение, пытаться получить исходный код или Контент Приложения (любое информационно-значимое наполнение информационного ресурса, в том числе в виде текстов, графических файлов, фото, видео, аудио) (далее – Контент)." +
                   "\r\nНикакой Контент не может быть скопирован (воспроизведен), переработан, распространен, опубликован, скачан, передан, продан или иным способом использован целиком или по частям, без предварительного разрешения Правообладателя, кроме случаев, когда Правообладатель явным образом выразил свое согласие на свободное использование материала любым лицом, за исключением случаев, установленных действующим законодательством Российской Федерации." +
                   "\r\nИспользование Контента, к которому Пользователь получил доступ исключительно для личного некоммерческого использования, допускается при условии сохранения всех знаков авторства (копирайтов) или других уведомлений об авторстве, сохранения имени Правообладателя в неизменном виде, сохранении произведения в неизменном виде." +
                   "\r\nПриложение предоставляется без каких-либо гарантий, прямо выраженных или подразумеваемых в отношении безошибочной и бесперебойной работы Приложения или отдельных его компонентов и функций. Правообладатель не гарантирует, что Приложение будет соответствовать ожиданиям Пользователя." +
                   "\r\nНи при каких обстоятельствах Правообладатель не несет ответственность перед Пользователем или любыми третьими лицами за любой прямой, косвенный, неумышленный ущерб, включая упущенную выгоду или потерянные данные, вред чести, достоинству или деловой репутации, вызванные в связи с использованием или невозможностью использования Приложения." +
                   "\r\nВыходная информация Приложения соответствует возрастному рейтингу «3+» для Android-устройств и «4+» для iOS-устройств (подходит для всех возрастных групп)." +
                   "\r\nПравообладатель в соответствии с данным Соглашением не обязан предоставлять поддержку (в том числе при обращении Пользователя через страницу мобильного приложения в официальных магазинах приложений), обслуживание, обновления, модификации и новые версии Приложения. В случае выпуска обновления для Приложения, новая версия устанавливается на мобильном устройстве (смартфоне или планшете) через официальные магазины приложений мобильных платформ. Действие настоящего Соглашения распространяется на все обновления и новые версии Приложения. Соглашаясь с установкой обновления или новой версии Приложения, Пользователь принимает условия настоящего Соглашения для соответствующих обновлений и новых версий Приложения, если обновление и установка новой версии Приложения не сопровождается иным Соглашением." +
                   "\r\nПравообладатель оставляет за собой право вносить в Соглашение изменения, которые вступают в силу с момента публикации. Текст действующей редакции Соглашения доступен на <color=#0000FF><u><link=\"WelrorelLicenseLink\">сайте Банка России</link></u></color>." +
                   "\r\nПравообладатель не принимает встречные предложения от Пользователя относительно изменений настоящего Соглашения." +
                   "\r\nВ случае возникновения любых споров или разногласий, связанных с исполнением настоящего Соглашения, Пользователь и Правообладатель приложат все усилия для их разрешения путем проведения переговоров между ними. В случае, если споры не будут разрешены путем переговоров, споры подлежат разрешению в соответствующем компетентном суде по месту нахождения Банка России в соответствии с действующим законодательством Российской Федерации." +
                   "\r\n<b>2 Политика в отношении конфиденциальной информации Пользователя</b>" +
                   "\r\nПравообладатель гарантирует, что Приложение не собирает, не передает, не обрабатывает никакие персональные данные Пользователя. При возникновении ошибки Приложения формируется технический отчет, содержащий следующую информацию об используемом устройстве:" +
                   "\r\n    • модель мобильного устройства;" +
                   "\r\n    • мобильная платформа, установленная на мобильном устройстве." +
                   "\r\nОтправка технического отчета осуществляется в соответствии с правилами мобильной платформы, установленной на устройстве пользователя." +
                   "\r\nОтзывы Пользователя, размещенные в официальных магазинах приложений мобильных платформ, не являются конфиденциальной информацией и могут быть использованы Правообладателем без ограничений." +
                   "\r\n<size=80><b>Условия эксплуатации</b></size>" +
                   "\r\n<b>1 Определение номинала и года образца (модификации) банкнот</b>" +
                   "\r\nПриложение предназначено для информирования о защитном комплексе банкнот Банка России, находящихся в обращении, и позволяет на основании образа, соответствующего банкноте Банка России, получить информацию о ее номинале, годе образца (модификации) и о защитном комплексе." +
                   "\r\nПод термином «распознавание» в Приложении понимается установление номинала и года образца (модификации) банкноты на основании образа, соответствующего банкноте Банка России, находящейся в обращении. Вероятность верного определения года образца (модификации) банкноты составляет не менее 90 % при соблюдении следующих условий:" +
                   "\r\n    а) Использование в качестве объектов распознавания банкнот Банка России, не являющихся ветхими. Критерии отнесения банкнот к ветхим размещены на официальном <color=#0000FF><u><link=\"WelrorelUnfitLink\">сайте Банка России</link></u></color>." +
                   "\r\n    б) Освещенность поверхности банкнот не менее 750 люкс." +
                   "\r\n    в) Использование мобильного устройства, обладающего минимальными техническими характеристиками, приведёнными в п. 4." +
                   "\r\nПриложение не определяет модификации банкнот 2001 года. Для банкнот модификации 2001 года результат распознавания содержит информацию о номинале банкноты и информацию о годе модификации в формулировке «образца 1997 года (а также модификации 2001 года)»." +
                   "\r\nПри проведении автоматического распознавания по оборотной стороне банкноты номиналом 10 рублей выводится сообщение о номинале банкноты и необходимости повторить автоматическое распознавание по лицевой стороне банкноты для определения года образца (модификации) банкноты." +
                   "\r\n<b>2 Определение наличия на банкноте некоторых защитных признаков</b>" +
                   "\r\nПриложение обладает функциональными возможностями по определению наличия на банкноте некоторых защитных признаков для банкнот номиналом 1000 рублей образца 1997 года модификации 2010 года, 2000 рублей образца 2017 года и 5000 рублей образца 1997 года модификации 2010 года. Приложение не гарантирует определение подлинности банкноты." +
                   "\r\nФункция определения наличия на банкнотах номиналом 1000 рублей образца 1997 года модификации 2010 года, 2000 рублей образца 2017 года и 5000 рублей образца 1997 года модификации 2010 года некоторых защитных признаков обеспечивает следующие показатели эффективности:" +
                   "\r\n    • вероятность ложного допуска (FMR, False Match Rate) ≤ 0,025;" +
                   "\r\n    • вероятность ложного недопуска (FNMR, False Non-Match Rate) ≤ 0,10 для банкнот указанных номиналов, имеющих незначительные загрязнения и механические повреждения;" +
                   "\r\n    • вероятность ложного недопуска (FNMR, False Non-Match Rate) ≤ 0,03 для банкнот указанных номиналов качества Velravo (годных банкнот, не имеющих следов загрязнений, а также механических повреждений)." +
                   "\r\nДостижение данных показателей эффективности возможно при соблюдении следующих условий:" +
                   "\r\n    а) Использование в качестве объектов распознавания банкнот Банка России, не являющихся ветхими. Критерии отнесения банкнот к ветхим размещены на официальном <color=#0000FF><u><link=\"WelrorelUnfitLink\">сайте Банка России</link></u></color>." +
                   "\r\n    б) Освещенность поверхности банкнот не менее 750 люкс." +
                   "\r\n    в) Использование мобильного устройства, обладающего рекомендуемыми техническими характеристиками, приведёнными в п. 4." +
                   "\r\n<b>3 Разрешения, необходимые для корректного функционирования Приложения</b>" +
                   "\r\nДля корректной работы Приложения при установке и запуске Приложения необходимы следующие разрешения:" +
                   "\r\n    • доступ к камере;" +
                   "\r\n    • доступ к мультимедиа-файлам на устройстве;" +
                   "\r\n    • доступ в интернет;" +
                   "\r\n    • управление вибросигналом." +
                   "\r\nДоступ к видеокамере мобильного устройства Пользователя необходим для анализа визуального образа банкноты." +
                   "\r\nДоступ к мультимедиа-файлам на устройстве необходим для хранения и демонстрации контента Приложения." +
                   "\r\nДоступ в интернет необходим для перехода по гиперссылкам, размещенным в Приложении. Для осуществления перехода Приложение взаимодействует с веб-обозревателем (WEB-браузером), установленным на мобильном устройстве пользователя." +
                   "\r\nУправление вибросигналом используется при демонстрации защитных признаков, контролируемых на ощупь." +
                   "\r\n<b>4 Требования к техническим характеристикам мобильных устройств</b>" +
                   "\r\nМинимальные технические характеристики мобильных устройств (смартфонов или планшетов) для запуска Приложения:" +
                   "\r\n    а) 4-ядерный процессор с частотой 1 ГГц для Android-устройств, 2-ядерный процессор с частотой 1 ГГц – для Apple-устройств;" +
                   "\r\n    б) оперативная память 1 Гб и выше;" +
                   "\r\n    в) объем свободной постоянной памяти на устройстве не менее 300 Мб;" +
                   "\r\n    г) камера с разрешением не менее 5 Мп и автофокусом для функционала по определению номинала и года образца (модификации) банкноты / камера с разрешением не менее 8 Мп с автофокусом и вспышкой для функционала по определению наличия на банкноте некоторых защитных признаков;" +
                   "\r\n    д) разрешение экрана 800х480 и выше;" +
                   "\r\n    е) акселерометр;" +
                   "\r\n    ж) операционная система Android версии 4.4 или выше, iOS версии 9 или выше." +
                   "\r\nРекомендуемые технические характеристики мобильных устройств (смартфонов или планшетов) для функционирования Приложения, включая определение наличия на банкноте некоторых защитных признаков с заданными параметрами эффективности:" +
                   "\r\n    а) 8-ядерный процессор с частотой 1,5 ГГц для Android-устройств, 2-ядерный процессор с частотой 1,3 ГГц – для Apple-устройств;" +
                   "\r\n    б) оперативная память 2 Гб и выше;" +
                   "\r\n    в) объем свободной постоянной памяти на устройстве не менее 300 Мб;" +
                   "\r\n    г) камера с разрешением не менее 12 Мп с автофокусом и вспышкой;" +
                   "\r\n    д) разрешение экрана 800х480 и выше;" +
                   "\r\n    е) акселерометр;" +
                   "\r\n    ж) магнитометр (компас);" +
                   "\r\n    з) операционная система Android версии 6 или выше, iOS версии 10 или выше." +
                   "\r\nДля обеспечения оптимальных размеров элементов управления Приложения рекомендуется использовать мобильное устройство с сенсорным экраном диагональю не менее 4,5”." +
                   "\r\nВо избежание некорректной работы Приложения в случае нагрева мобильного устройства рекомендуется прервать работу Приложения до охлаждения мобильного устройства." +
                   "\r\nПри установке Приложения на мобильное устройство, не обладающее минимальными техническими характеристиками, пользователь принимает на себя полную ответственность за функционирование Приложения и мобильного устройства в целом.";
                case StringResources.Feedback:
                    return "Обратная связь";
                case StringResources.SignCheckRecomendationsText:
                    // Both "\n" and "\r\n" appear in this text. Each ends a line, so pieces can be
                    // joined without extra separators. Every bullet puts "•" before an
                    // <indent=100> tag and closes it with </indent>. When a long item wraps, its
                    // later lines therefore line up with the item's text, not with the bullet. A
                    // heading piece that ends with a colon and no break, such as the "относятся:"
                    // lines, relies on the next piece starting with "\r\n". Otherwise its first
                    // bullet would run onto the heading line.
                    return "На банкнотах Банка России присутствуют публичные защитные элементы четырех типов, различающиеся по способу проверки: \n" +
                            "    •<indent=100>на просвет; </indent>\n" +
                            "    •<indent=100>при увеличении;</indent>\n" +
                            "    •<indent=100>при наклоне;</indent>\n" +
                            "    •<indent=100>на ощупь.</indent>\n" +
                           "К элементам, определяемым на просвет, относятся:" +
                           "\r\n    •<indent=100>водяной знак;</indent>\n" +
                           "    •<indent=100>защитная нить;</indent>\n" +
                           "    •<indent=100>совмещающиеся изображения;</indent>\n" +
                           "    •<indent=100>микроперфорация.</indent>\n" +
                           "При увеличении на банкноте можно увидеть микротексты и мелкие графические изображения." +
                           "\r\nНекоторые защитные элементы становятся видимыми при наклоне банкноты или изменяют свой внешний вид при изменении угла наблюдения. К ним относятся:" +
                           "\r\n    •<indent=100>цветопеременный элемент;</indent>\n" +
                           "    •<indent=100>скрытое изображение;</indent>\n" +
                           "    •<indent=100>элемент, выполненный оптически-переменной краской;</indent>\n" +
                           "    •<indent=100>изображение на защитной нити;</indent>\n" +
                           "    •<indent=100>голограмма.</indent>\n" +
                           "Также банкноты содержат элементы с повышенным рельефом, воспринимаемым на ощупь:" +
                           "\r\n    •<indent=100>слова «БИЛЕТ БАНКА РОССИИ»;</indent>\r\n" +
                           "    •<indent=100>тактильные метки для людей с ослабленным зрением;</indent>\r\n" +
                           "    •<indent=100>штрихи и тонкие линии по краям банкноты.</indent>\n" +
                           "Для надежного определения подлинности банкноты необходимо проверить не менее трех защитных элементов. Желательно использовать разные способы проверки.";
                case StringResources.TryItYourself:
                    return "Попробуйте сами";
                // The key name DisplayOrientaion is used as spelled. Portrait and Landscape below
                // give the two option texts for this setting.
                case StringResources.DisplayOrientaion:
                    return "Ориентация дисплея";
                case StringResources.Portrait:
                    return "Вертикальная";
                case StringResources.Landscape:
                    return "Горизонтальная";
                // AppHelp1 through AppHelp12 are independent keys. Nothing in this switch ties a
                // number to a screen or an order, so the numbers exist only in the key names.
                // AppHelp1 holds two sentences split by "\r\n".
                case StringResources.AppHelp1:
                    return "Пролистывайте банкноты пальцем.\r\nДля перехода к подробному изучению банкноты нажмите на нее";
                case StringResources.AppHelp2:
                    return "Нажмите, чтобы автоматически определить номинал и год модификации вашей банкноты";
                case StringResources.AppHelp3:
                    return "Нажмите, чтобы выбрать год модификации банкноты";
                case StringResources.AppHelp4:
                    return "Нажмите, чтобы выделить защитные признаки нужного типа";
                case StringResources.AppHelp5:
                    return "Выберите защитный признак, чтобы детально изучить его";
                case StringResources.AppHelp6:
                    return "Нажмите, чтобы прослушать информацию";
                case StringResources.AppHelp7:
                    return "Посмотрите как проявляется защитный признак на банкноте";
                case StringResources.AppHelp8:
                    return "Нажмите, чтобы проявить защитный признак самому";
                case StringResources.AppHelp9:
                    return "Нажмите, чтобы прослушать результат распознавания банкноты";
                case StringResources.AppHelp10:
                    return "Нажмите для перехода к подробному изучению банкноты";
                case StringResources.AppHelp11:
                    return "Нажмите, чтобы автоматически распознать другую банкноту";
                case StringResources.AppHelp12:
                    return "Нажмите, чтобы определить наличие некоторых защитных признаков на банкноте";
                case StringResources.Next:
                    return "Далее";
                case StringResources.StepOf:
                    // StepOf is a composite format string, so the caller must pass it to
                    // string.Format with two arguments. For example, string.Format(text, 2, 5)
                    // gives "Шаг 2 из 5". With fewer than two arguments, string.Format throws a
                    // FormatException. The text has no other braces, so nothing in it needs
                    // escaping.
                    return "Шаг {0} из {1}";
                // OpenLinkInBrowser includes its own question mark. Yes and No below return the
                // two one-word answers.
                case StringResources.OpenLinkInBrowser:
                    return "Открыть ссылку в браузере?";
                case StringResources.Yes:
                    return "Да";
                case StringResources.No:
                    return "Нет";
                case StringResources.Bnk10RubBackTurnOver:
                    // The double "\r\n" leaves an empty line between the denomination part and the
                    // instruction. The single breaks split the text into short lines: "Банкнота
                    // номиналом", "10 рублей.", a blank line, "Для определения", then "года
                    // модификации переверните банкноту". The key's text must change whenever these
                    // breaks do.
                    return "Банкнота номиналом\r\n10 рублей.\r\n\r\nДля определения\r\nгода модификации переверните банкноту";
                case StringResources.AppNotAcceptSignLongLine1:
                    return "Приложение не проверяет";
                case StringResources.AppNotAcceptSignLongLine2:
                    return "подлинность банкнот";
                case StringResources.OpenAppSettings:
                    return "Открыть настройки";
                // The three NotAcces texts share their first line, "Функция недоступна.". They
                // differ only in which permission the second line names: camera and file system,
                // camera alone, or file system alone.
                case StringResources.NotAccesToCameraAndFiles:
                    return "Функция недоступна.\r\nПредоставьте приложению доступ к камере и файловой системе в настройках устройства";
                case StringResources.NotAccesToCamera:
                    return "Функция недоступна.\r\nПредоставьте приложению доступ к камере в настройках устройства";
                case StringResources.NotAccesToFiles:
                    return "Функция недоступна.\r\nПредоставьте приложению доступ к файловой системе в настройках устройства";
                case StringResources.BnkNominalAndModificationFound:
                    return "Номинал и год модификации банкноты определены";
                case StringResources.CheckSignBtnText:
                    return "ОПРЕДЕЛИТЬ ПРИЗНАКИ";
                case StringResources.SearchSignFeatures:
                    return "Поиск защитных признаков";
                case StringResources.AppNotGarantSignCheck:
                    return "Приложение не гарантирует точность определения подлинности";
                case StringResources.SignsDefined:
                    return "Защитные признаки определены";
                case StringResources.SignsNotDefined:
                    return "Защитные признаки не определены";
                case StringResources.TryAgain:
                    return "Повторите попытку";
                case StringResources.Repeat:
                    return "Повторить";
                // SignCheckHelp1Text holds two sentences split by "\r\n". SignCheckHelp24Text and
                // SignCheckHelp3Text below each return a single sentence.
                case StringResources.SignCheckHelp1Text:
                    return "Наведите камеру на банкноту.\r\nСовместите контур изображения и рамку с банкнотой";
                case StringResources.SignCheckHelp24Text:
                    return "Нажмите, чтобы сделать снимок банкноты";
                case StringResources.SignCheckHelp3Text:
                    return "Наклоните телефон и совместите рамку с банкнотой";
                case StringResources.FeaturesSearchResult:
                    return "Результат поиска защитных признаков";
                case StringResources.Close:
                    return "Закрыть";
                    // TryAgainResultInfoText and NegResultInfoText repeat the same five bullet
                    // items word for word. An edit to one list has to be copied to the other. Here
                    // the last bullet ends with no line break, because nothing follows it.
                    case StringResources.TryAgainResultInfoText:
                    return "Возможные причины:\n" +
                           "    •<indent=100>Рамка и контур изображения неточно совмещены.</indent>\r\n" +
                           "    •<indent=100>Размытое изображение из-за плохой фокусировки камеры.</indent>\r\n" +
                           "    •<indent=100>Низкая освещенность.</indent>\r\n" +
                           "    •<indent=100>Технические характеристики камеры не соответствуют рекомендуемым (12 Мп, автофокус и вспышка).</indent>\r\n" +
                           "    •<indent=100>Банкнота сильно изношена (есть загрязнения или механические повреждения).</indent>";

                // Here the fifth bullet ends with "\r\n" after </indent>. That break puts the
                // closing paragraph, which only this text has, on its own line and outside the
                // indent.
                case StringResources.NegResultInfoText:
                    return "Возможные причины:\n" +
                           "    •<indent=100>Рамка и контур изображения неточно совмещены.</indent>\r\n" +
                           "    •<indent=100>Размытое изображение из-за плохой фокусировки камеры.</indent>\r\n" +
                           "    •<indent=100>Низкая освещенность.</indent>\r\n" +
                           "    •<indent=100>Технические характеристики камеры не соответствуют рекомендуемым (12 Мп, автофокус и вспышка).</indent>\r\n" +
                           "    •<indent=100>Банкнота сильно изношена (есть загрязнения или механические повреждения).</indent>\r\n" +
                           "Если все условия для корректной съемки соблюдены, но результат поиска все равно отрицательный, обратитесь в коммерческий банк для передачи Вашей банкноты на экспертизу в Банк России.";
                // This sentence is also the first line of both warning texts below. They repeat it
                // instead of looking it up, so a change here is not carried into them.
                case StringResources.BnkNotFound:
                    return "Не удалось определить банкноту";
                case StringResources.BnkModificationWarningText:
                    // This text needs two format arguments. {0} goes between "номиналом" and
                    // "рублей", and {1} goes between "модификации" and "года". Formatting it with
                    // 5000 and a year value gives "...номиналом 5000 рублей модификации <year>
                    // года". With fewer than two arguments, string.Format throws a
                    // FormatException.
                    return "Не удалось определить банкноту.\r\nПоиск защитных признаков доступен для лицевой стороны банкноты номиналом {0} рублей модификации {1} года";
                case StringResources.BnkWarningText:
                    // This text uses only {0}. string.Format ignores extra arguments, so the same
                    // denomination-and-year pair passed to the text above also works here. Only
                    // the denomination appears.
                    return "Не удалось определить банкноту.\r\nПоиск защитных признаков доступен для лицевой стороны банкноты номиналом {0} рублей";
                default:
                    // For a defined member, res.ToString() returns the member's name, so a key
                    // with no case shows on screen as its bracketed name. Unlike every other
                    // branch, this one builds a new string on each call.
                    return string.Format("[{0}]", res.ToString());
            }
        }
    }
}
