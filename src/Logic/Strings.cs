/*
 * Holds every NightBloom player-facing message as a lookup from a short key to one translation per
 * language, with LanguageNames giving the display name for each position. A language is picked by
 * its index, so Table[key][i] and LanguageNames[i] always refer to the same language, with English
 * at index 0. The keys fall into groups by prefix: help_ for command help, lbl_ and val_ for label
 * and value pairs in the chest status lines, alert_ for garden alerts, dur_ for durations, and s_
 * followed by a setting name for setting labels. Entries with {0}, {1} or {2} are composite format
 * strings. Each translation of a key keeps the same numbered slots, though the word order may move
 * them; for example, the Russian info_duplicate puts {0} after the words instead of first.
 */
using System.Collections.Generic;

namespace NightBloom.Logic;

/// <summary>
/// The messages of NightBloom, in eight languages. English is the first one.
/// </summary>
public static class Strings
{
    /// <summary>
    /// Every array has exactly eight entries, in the order of LanguageNames; for example,
    /// Table["yes"][2] is "ja", the Deutsch entry. To add a language, append one entry to every
    /// array and one name to LanguageNames at the same position, since an array with fewer entries
    /// than the chosen index throws IndexOutOfRangeException when read. The ["key"] = syntax uses
    /// the indexer setter, not Add, so a key written twice silently keeps only its last array. The
    /// dictionary is built without a comparer, so keys match exactly and are case-sensitive;
    /// "s_Enabled" and "s_enabled" are different keys.
    /// </summary>
    public static readonly Dictionary<string, string[]> Table = new()
    {
        // ---------------------------------------------------------------- global

        ["disabled"] = new[]
        {
            "NightBloom is turned off on this server.",
            "NightBloom est désactivé sur ce serveur.",
            "NightBloom ist auf diesem Server ausgeschaltet.",
            "NightBloom está desactivado en este servidor.",
            "O NightBloom está desativado neste servidor.",
            "NightBloom è disattivato su questo server.",
            "NightBloom jest wyłączony na tym serwerze.",
            "NightBloom отключён на этом сервере.",
        },

        ["no_position"] = new[]
        {
            "Cannot read your position.",
            "Impossible de lire ta position.",
            "Deine Position kann nicht gelesen werden.",
            "No se puede leer tu posición.",
            "Não foi possível ler sua posição.",
            "Impossibile leggere la tua posizione.",
            "Nie można odczytać twojej pozycji.",
            "Не удалось определить твою позицию.",
        },

        ["yes"] = new[] { "yes", "oui", "ja", "sí", "sim", "sì", "tak", "да" },
        ["no"] = new[] { "no", "non", "nein", "no", "não", "no", "nie", "нет" },

        // ------------------------------------------------------------------ help

        ["help_header"] = new[]
        {
            "Automatic castle garden",
            "Jardin automatique du château",
            "Automatischer Burggarten",
            "Jardín automático del castillo",
            "Jardim automático do castelo",
            "Giardino automatico del castello",
            "Automatyczny ogród zamku",
            "Автоматический сад замка",
        },
        ["help_setup1"] = new[]
        {
            "1. Name a chest {0} and put a weapon plus Bone or Grave Dust in it.",
            "1. Nomme un coffre {0} et mets-y une arme et des os ou de la poussière de tombe.",
            "1. Nenne eine Truhe {0} und lege eine Waffe sowie Knochen oder Grabstaub hinein.",
            "1. Llama {0} a un cofre y pon dentro un arma y huesos o polvo de tumba.",
            "1. Dê o nome {0} a um baú e coloque nele uma arma e ossos ou pó de túmulo.",
            "1. Chiama un baule {0} e mettici un'arma e ossa o polvere tombale.",
            "1. Nazwij skrzynię {0} i włóż do niej broń oraz kości lub proch grobowy.",
            "1. Назови сундук {0} и положи в него оружие и кости или могильную пыль.",
        },
        ["help_setup2"] = new[]
        {
            "2. Name one or more chests {0}: ripe plants are put there.",
            "2. Nomme un ou plusieurs coffres {0} : les plantes mûres y sont rangées.",
            "2. Nenne eine oder mehrere Truhen {0}: reife Pflanzen landen dort.",
            "2. Llama {0} a uno o más cofres: las plantas maduras se guardan ahí.",
            "2. Dê o nome {0} a um ou mais baús: as plantas maduras vão para lá.",
            "2. Chiama {0} uno o più bauli: le piante mature finiscono lì.",
            "2. Nazwij jedną lub więcej skrzyń {0}: dojrzałe rośliny trafią tam.",
            "2. Назови один или несколько сундуков {0}: туда попадут созревшие растения.",
        },
        ["help_info"] = new[]
        {
            "status of your nearest Fertilizer chest",
            "état de ton coffre Fertilizer le plus proche",
            "Zustand deiner nächsten Fertilizer-Truhe",
            "estado de tu cofre Fertilizer más cercano",
            "estado do seu baú Fertilizer mais próximo",
            "stato del tuo baule Fertilizer più vicino",
            "stan twojej najbliższej skrzyni Fertilizer",
            "состояние ближайшего сундука Fertilizer",
        },
        ["help_lang"] = new[]
        {
            "choose your language for NightBloom",
            "choisir ta langue pour NightBloom",
            "deine Sprache für NightBloom wählen",
            "elegir tu idioma para NightBloom",
            "escolher seu idioma para o NightBloom",
            "scegliere la tua lingua per NightBloom",
            "wybierz swój język dla NightBloom",
            "выбрать язык сообщений NightBloom",
        },
        ["help_notify"] = new[]
        {
            "turn your garden alerts on or off",
            "activer ou couper tes alertes du jardin",
            "Garten-Hinweise ein- oder ausschalten",
            "activar o desactivar tus avisos del jardín",
            "ligar ou desligar seus avisos do jardim",
            "attivare o disattivare i tuoi avvisi del giardino",
            "włącz lub wyłącz powiadomienia ogrodu",
            "включить или выключить оповещения сада",
        },
        ["help_settings"] = new[]
        {
            "server settings (admin)",
            "réglages du serveur (admin)",
            "Servereinstellungen (Admin)",
            "ajustes del servidor (admin)",
            "configurações do servidor (admin)",
            "impostazioni del server (admin)",
            "ustawienia serwera (admin)",
            "настройки сервера (админ)",
        },
        ["help_set"] = new[]
        {
            "change a setting live (admin)",
            "changer un réglage en direct (admin)",
            "eine Einstellung sofort ändern (Admin)",
            "cambiar un ajuste al instante (admin)",
            "alterar uma configuração na hora (admin)",
            "cambiare un'impostazione al volo (admin)",
            "zmień ustawienie na żywo (admin)",
            "изменить настройку на лету (админ)",
        },
        ["help_reload"] = new[]
        {
            "reload the config file (admin)",
            "relire le fichier de réglages (admin)",
            "Konfigurationsdatei neu laden (Admin)",
            "recargar el archivo de configuración (admin)",
            "recarregar o arquivo de configuração (admin)",
            "ricaricare il file di configurazione (admin)",
            "wczytaj ponownie plik konfiguracji (admin)",
            "перезагрузить файл настроек (админ)",
        },
        ["help_onoff"] = new[]
        {
            "turn NightBloom on or off for everyone (admin)",
            "activer ou couper NightBloom pour tous (admin)",
            "NightBloom für alle ein- oder ausschalten (Admin)",
            "activar o desactivar NightBloom para todos (admin)",
            "ligar ou desligar o NightBloom para todos (admin)",
            "attivare o disattivare NightBloom per tutti (admin)",
            "włącz lub wyłącz NightBloom dla wszystkich (admin)",
            "включить или выключить NightBloom для всех (админ)",
        },

        // ------------------------------------------------------------------ info

        ["info_none"] = new[]
        {
            "No Fertilizer chest of yours nearby. Rename a chest so its name contains {0}.",
            "Aucun de tes coffres Fertilizer à proximité. Renomme un coffre pour que son nom contienne {0}.",
            "Keine deiner Fertilizer-Truhen in der Nähe. Benenne eine Truhe so, dass ihr Name {0} enthält.",
            "No hay ningún cofre Fertilizer tuyo cerca. Renombra un cofre para que su nombre contenga {0}.",
            "Nenhum baú Fertilizer seu por perto. Renomeie um baú para que o nome contenha {0}.",
            "Nessun tuo baule Fertilizer nelle vicinanze. Rinomina un baule in modo che il nome contenga {0}.",
            "Brak twojej skrzyni Fertilizer w pobliżu. Zmień nazwę skrzyni tak, by zawierała {0}.",
            "Рядом нет твоего сундука Fertilizer. Переименуй сундук так, чтобы название содержало {0}.",
        },
        ["info_chest"] = new[]
        {
            "Chest {0}, {1} m away",
            "Coffre {0}, à {1} m",
            "Truhe {0}, {1} m entfernt",
            "Cofre {0}, a {1} m",
            "Baú {0}, a {1} m",
            "Baule {0}, a {1} m",
            "Skrzynia {0}, {1} m stąd",
            "Сундук {0}, в {1} м",
        },
        ["lbl_fertilizer"] = new[] { "Fertilizer", "Engrais", "Dünger", "Abono", "Adubo", "Fertilizzante", "Nawóz", "Удобрение" },
        ["val_credits"] = new[]
        {
            "{0} credits, about {1} left",
            "{0} crédits, encore {1} environ",
            "{0} Einheiten, reicht etwa {1}",
            "{0} créditos, quedan unos {1}",
            "{0} créditos, restam cerca de {1}",
            "{0} crediti, ne restano circa {1}",
            "{0} jednostek, wystarczy na ok. {1}",
            "{0} ед., хватит примерно на {1}",
        },
        ["val_empty"] = new[]
        {
            "empty: add Bone or Grave Dust",
            "vide : ajoute des os ou de la poussière de tombe",
            "leer: Knochen oder Grabstaub hinzufügen",
            "vacío: añade huesos o polvo de tumba",
            "vazio: adicione ossos ou pó de túmulo",
            "vuoto: aggiungi ossa o polvere tombale",
            "pusto: dodaj kości lub proch grobowy",
            "пусто: добавь кости или могильную пыль",
        },
        ["lbl_weapon"] = new[] { "Weapon", "Arme", "Waffe", "Arma", "Arma", "Arma", "Broń", "Оружие" },
        ["val_weapon"] = new[]
        {
            "{0}, durability {1}%",
            "{0}, durabilité {1} %",
            "{0}, Haltbarkeit {1} %",
            "{0}, durabilidad {1} %",
            "{0}, durabilidade {1}%",
            "{0}, durabilità {1}%",
            "{0}, wytrzymałość {1}%",
            "{0}, прочность {1}%",
        },
        ["val_weapon_none"] = new[]
        {
            "none: plants grow faster but are not harvested",
            "aucune : les plantes poussent plus vite mais ne sont pas récoltées",
            "keine: Pflanzen wachsen schneller, werden aber nicht geerntet",
            "ninguna: las plantas crecen más rápido pero no se cosechan",
            "nenhuma: as plantas crescem mais rápido, mas não são colhidas",
            "nessuna: le piante crescono più in fretta ma non vengono raccolte",
            "brak: rośliny rosną szybciej, ale nie są zbierane",
            "нет: растения растут быстрее, но не собираются",
        },
        ["val_weapon_broken"] = new[]
        {
            "{0} is broken: repair or replace it",
            "{0} est cassée : répare-la ou remplace-la",
            "{0} ist kaputt: reparieren oder ersetzen",
            "{0} está rota: repárala o cámbiala",
            "{0} quebrou: conserte ou troque",
            "{0} è rotta: riparala o sostituiscila",
            "{0} jest zepsuta: napraw ją lub wymień",
            "{0}: сломано, почини или замени",
        },
        ["lbl_radius"] = new[] { "Radius", "Rayon", "Radius", "Radio", "Raio", "Raggio", "Promień", "Радиус" },
        ["lbl_chests"] = new[] { "Harvest chests", "Coffres de récolte", "Erntetruhen", "Cofres de cosecha", "Baús de colheita", "Bauli del raccolto", "Skrzynie na plony", "Сундуки урожая" },
        ["val_chests_none"] = new[]
        {
            "none within {0} m: name a chest {1}",
            "aucun à moins de {0} m : nomme un coffre {1}",
            "keine im Umkreis von {0} m: nenne eine Truhe {1}",
            "ninguno a menos de {0} m: llama {1} a un cofre",
            "nenhum a menos de {0} m: dê o nome {1} a um baú",
            "nessuno entro {0} m: chiama un baule {1}",
            "brak w promieniu {0} m: nazwij skrzynię {1}",
            "нет в радиусе {0} м: назови сундук {1}",
        },
        ["lbl_plants"] = new[] { "Plants", "Plantes", "Pflanzen", "Plantas", "Plantas", "Piante", "Rośliny", "Растения" },
        ["val_plants"] = new[]
        {
            "{0} ready, {1} growing",
            "{0} mûres, {1} en croissance",
            "{0} reif, {1} wachsen",
            "{0} listas, {1} creciendo",
            "{0} prontas, {1} crescendo",
            "{0} pronte, {1} in crescita",
            "{0} gotowe, {1} rośnie",
            "{0} созрели, {1} растут",
        },
        ["lbl_growth"] = new[] { "Growth speed", "Vitesse de pousse", "Wachstumstempo", "Velocidad de crecimiento", "Velocidade de crescimento", "Velocità di crescita", "Tempo wzrostu", "Скорость роста" },
        ["lbl_session"] = new[] { "Harvested since start", "Récolté depuis le démarrage", "Geerntet seit Start", "Cosechado desde el inicio", "Colhido desde o início", "Raccolto dall'avvio", "Zebrano od startu", "Собрано с запуска" },
        ["val_nothing"] = new[] { "nothing yet", "rien pour l'instant", "noch nichts", "nada por ahora", "nada ainda", "ancora niente", "jeszcze nic", "пока ничего" },

        // ------------------------------------------------------------ pause text

        ["info_duplicate"] = new[]
        {
            "{0} Fertilizer chests in this castle: keep only one, NightBloom is paused here.",
            "{0} coffres Fertilizer dans ce château : n'en garde qu'un, NightBloom est en pause ici.",
            "{0} Fertilizer-Truhen in dieser Burg: behalte nur eine, NightBloom pausiert hier.",
            "{0} cofres Fertilizer en este castillo: deja solo uno, NightBloom está en pausa aquí.",
            "{0} baús Fertilizer neste castelo: deixe só um, o NightBloom está pausado aqui.",
            "{0} bauli Fertilizer in questo castello: tienine uno solo, NightBloom è in pausa qui.",
            "{0} skrzynie Fertilizer w tym zamku: zostaw tylko jedną, NightBloom jest tu wstrzymany.",
            "Сундуков Fertilizer в этом замке: {0}. Оставь один, здесь NightBloom на паузе.",
        },
        ["info_full"] = new[]
        {
            "Harvest chests are full: empty them so harvesting can continue.",
            "Les coffres de récolte sont pleins : vide-les pour que la récolte continue.",
            "Die Erntetruhen sind voll: leere sie, damit weiter geerntet wird.",
            "Los cofres de cosecha están llenos: vacíalos para seguir cosechando.",
            "Os baús de colheita estão cheios: esvazie-os para a colheita continuar.",
            "I bauli del raccolto sono pieni: svuotali per continuare il raccolto.",
            "Skrzynie na plony są pełne: opróżnij je, aby zbiory trwały dalej.",
            "Сундуки урожая заполнены: освободи их, чтобы сбор продолжился.",
        },

        // ------------------------------------------------- language and alerts

        ["lang_current"] = new[]
        {
            "Your NightBloom language: {0}. Change it: {1}",
            "Ta langue NightBloom : {0}. Pour la changer : {1}",
            "Deine NightBloom-Sprache: {0}. Ändern: {1}",
            "Tu idioma de NightBloom: {0}. Para cambiarlo: {1}",
            "Seu idioma do NightBloom: {0}. Para mudar: {1}",
            "La tua lingua di NightBloom: {0}. Per cambiarla: {1}",
            "Twój język NightBloom: {0}. Zmiana: {1}",
            "Твой язык NightBloom: {0}. Сменить: {1}",
        },
        ["lang_set"] = new[]
        {
            "NightBloom language set to {0}.",
            "Langue NightBloom réglée sur {0}.",
            "NightBloom-Sprache auf {0} gestellt.",
            "Idioma de NightBloom: {0}.",
            "Idioma do NightBloom definido para {0}.",
            "Lingua di NightBloom impostata su {0}.",
            "Ustawiono język NightBloom: {0}.",
            "Язык NightBloom: {0}.",
        },
        ["lang_auto"] = new[]
        {
            "Back to the server language: {0}.",
            "Retour à la langue du serveur : {0}.",
            "Zurück zur Serversprache: {0}.",
            "Vuelta al idioma del servidor: {0}.",
            "De volta ao idioma do servidor: {0}.",
            "Torno alla lingua del server: {0}.",
            "Powrót do języka serwera: {0}.",
            "Возврат к языку сервера: {0}.",
        },
        ["lang_unknown"] = new[]
        {
            "Unknown language {0}. Available: {1}",
            "Langue inconnue {0}. Disponibles : {1}",
            "Unbekannte Sprache {0}. Verfügbar: {1}",
            "Idioma desconocido {0}. Disponibles: {1}",
            "Idioma desconhecido {0}. Disponíveis: {1}",
            "Lingua sconosciuta {0}. Disponibili: {1}",
            "Nieznany język {0}. Dostępne: {1}",
            "Неизвестный язык {0}. Доступны: {1}",
        },
        ["notify_state"] = new[]
        {
            "Garden alerts: {0}.",
            "Alertes du jardin : {0}.",
            "Garten-Hinweise: {0}.",
            "Avisos del jardín: {0}.",
            "Avisos do jardim: {0}.",
            "Avvisi del giardino: {0}.",
            "Powiadomienia ogrodu: {0}.",
            "Оповещения сада: {0}.",
        },
        ["notify_server_off"] = new[]
        {
            "(alerts are turned off on this server)",
            "(les alertes sont coupées sur ce serveur)",
            "(Hinweise sind auf diesem Server aus)",
            "(los avisos están desactivados en este servidor)",
            "(os avisos estão desligados neste servidor)",
            "(gli avvisi sono disattivati su questo server)",
            "(powiadomienia są wyłączone na tym serwerze)",
            "(оповещения отключены на этом сервере)",
        },

        // ------------------------------------------------------------ settings

        ["settings_header"] = new[]
        {
            "Server settings",
            "Réglages du serveur",
            "Servereinstellungen",
            "Ajustes del servidor",
            "Configurações do servidor",
            "Impostazioni del server",
            "Ustawienia serwera",
            "Настройки сервера",
        },
        ["settings_footer"] = new[]
        {
            "Change: {0}   Weapon tiers: {1}",
            "Modifier : {0}   Paliers d'armes : {1}",
            "Ändern: {0}   Waffenstufen: {1}",
            "Cambiar: {0}   Niveles de arma: {1}",
            "Alterar: {0}   Níveis de arma: {1}",
            "Modifica: {0}   Livelli di arma: {1}",
            "Zmiana: {0}   Poziomy broni: {1}",
            "Изменить: {0}   Уровни оружия: {1}",
        },
        ["tiers_header"] = new[]
        {
            "Weapon tiers: radius and durability lost per plant",
            "Paliers d'armes : rayon et durabilité perdue par plante",
            "Waffenstufen: Radius und Haltbarkeitsverlust pro Pflanze",
            "Niveles de arma: radio y durabilidad perdida por planta",
            "Níveis de arma: raio e durabilidade perdida por planta",
            "Livelli di arma: raggio e durabilità persa per pianta",
            "Poziomy broni: promień i utrata wytrzymałości na roślinę",
            "Уровни оружия: радиус и износ за растение",
        },
        ["set_unknown"] = new[]
        {
            "Unknown setting {0}. List: {1}",
            "Réglage inconnu {0}. Liste : {1}",
            "Unbekannte Einstellung {0}. Liste: {1}",
            "Ajuste desconocido {0}. Lista: {1}",
            "Configuração desconhecida {0}. Lista: {1}",
            "Impostazione sconosciuta {0}. Elenco: {1}",
            "Nieznane ustawienie {0}. Lista: {1}",
            "Неизвестная настройка {0}. Список: {1}",
        },
        ["set_invalid"] = new[]
        {
            "Invalid value {0} for {1} ({2}).",
            "Valeur {0} invalide pour {1} ({2}).",
            "Ungültiger Wert {0} für {1} ({2}).",
            "Valor {0} no válido para {1} ({2}).",
            "Valor {0} inválido para {1} ({2}).",
            "Valore {0} non valido per {1} ({2}).",
            "Nieprawidłowa wartość {0} dla {1} ({2}).",
            "Недопустимое значение {0} для {1} ({2}).",
        },
        ["reload_done"] = new[]
        {
            "Config file reloaded.",
            "Fichier de réglages relu.",
            "Konfiguration neu geladen.",
            "Configuración recargada.",
            "Configuração recarregada.",
            "Configurazione ricaricata.",
            "Konfiguracja wczytana ponownie.",
            "Файл настроек перезагружен.",
        },
        ["mod_on"] = new[]
        {
            "NightBloom is ON for the whole server.",
            "NightBloom est ACTIVÉ pour tout le serveur.",
            "NightBloom ist für den ganzen Server AN.",
            "NightBloom está ACTIVADO para todo el servidor.",
            "O NightBloom está LIGADO para todo o servidor.",
            "NightBloom è ATTIVO per tutto il server.",
            "NightBloom jest WŁĄCZONY dla całego serwera.",
            "NightBloom ВКЛЮЧЁН для всего сервера.",
        },
        ["mod_off"] = new[]
        {
            "NightBloom is OFF for the whole server.",
            "NightBloom est DÉSACTIVÉ pour tout le serveur.",
            "NightBloom ist für den ganzen Server AUS.",
            "NightBloom está DESACTIVADO para todo el servidor.",
            "O NightBloom está DESLIGADO para todo o servidor.",
            "NightBloom è DISATTIVATO per tutto il server.",
            "NightBloom jest WYŁĄCZONY dla całego serwera.",
            "NightBloom ВЫКЛЮЧЕН для всего сервера.",
        },

        // --------------------------------------------------------------- alerts

        ["alert_empty"] = new[]
        {
            "Your Fertilizer chest is empty: the garden is paused. Add Bone or Grave Dust.",
            "Ton coffre Fertilizer est vide : le jardin est en pause. Ajoute des os ou de la poussière de tombe.",
            "Deine Fertilizer-Truhe ist leer: der Garten pausiert. Lege Knochen oder Grabstaub hinein.",
            "Tu cofre Fertilizer está vacío: el jardín está en pausa. Añade huesos o polvo de tumba.",
            "Seu baú Fertilizer está vazio: o jardim está pausado. Adicione ossos ou pó de túmulo.",
            "Il tuo baule Fertilizer è vuoto: il giardino è in pausa. Aggiungi ossa o polvere tombale.",
            "Twoja skrzynia Fertilizer jest pusta: ogród jest wstrzymany. Dodaj kości lub proch grobowy.",
            "Твой сундук Fertilizer пуст: сад на паузе. Добавь кости или могильную пыль.",
        },
        ["alert_broken"] = new[]
        {
            "The weapon in your Fertilizer chest is broken: harvesting is paused. Repair or replace it.",
            "L'arme de ton coffre Fertilizer est cassée : la récolte est en pause. Répare-la ou remplace-la.",
            "Die Waffe in deiner Fertilizer-Truhe ist kaputt: die Ernte pausiert. Repariere oder ersetze sie.",
            "El arma de tu cofre Fertilizer está rota: la cosecha está en pausa. Repárala o cámbiala.",
            "A arma do seu baú Fertilizer quebrou: a colheita está pausada. Conserte ou troque.",
            "L'arma nel tuo baule Fertilizer è rotta: il raccolto è in pausa. Riparala o sostituiscila.",
            "Broń w twojej skrzyni Fertilizer jest zepsuta: zbiory są wstrzymane. Napraw ją lub wymień.",
            "Оружие в твоём сундуке Fertilizer сломано: сбор на паузе. Почини или замени его.",
        },
        ["alert_full"] = new[]
        {
            "Your Harvest chests are full: ripe plants wait in the garden.",
            "Tes coffres de récolte sont pleins : les plantes mûres attendent au jardin.",
            "Deine Erntetruhen sind voll: reife Pflanzen warten im Garten.",
            "Tus cofres de cosecha están llenos: las plantas maduras esperan en el jardín.",
            "Seus baús de colheita estão cheios: as plantas maduras esperam no jardim.",
            "I tuoi bauli del raccolto sono pieni: le piante mature aspettano nel giardino.",
            "Twoje skrzynie na plony są pełne: dojrzałe rośliny czekają w ogrodzie.",
            "Твои сундуки урожая заполнены: созревшие растения ждут в саду.",
        },
        ["alert_no_chest"] = new[]
        {
            "Plants are ripe but no Harvest chest is linked: name a chest {0} within {1} m.",
            "Des plantes sont mûres mais aucun coffre de récolte n'est relié : nomme un coffre {0} à moins de {1} m.",
            "Pflanzen sind reif, aber keine Erntetruhe ist verbunden: nenne eine Truhe {0} im Umkreis von {1} m.",
            "Hay plantas maduras pero ningún cofre de cosecha enlazado: llama {0} a un cofre a menos de {1} m.",
            "Há plantas maduras, mas nenhum baú de colheita ligado: dê o nome {0} a um baú a menos de {1} m.",
            "Ci sono piante mature ma nessun baule del raccolto collegato: chiama un baule {0} entro {1} m.",
            "Rośliny dojrzały, ale żadna skrzynia na plony nie jest połączona: nazwij skrzynię {0} w promieniu {1} m.",
            "Растения созрели, но сундук урожая не найден: назови сундук {0} в радиусе {1} м.",
        },
        ["report"] = new[]
        {
            "Garden harvest: {0}",
            "Récolte du jardin : {0}",
            "Gartenernte: {0}",
            "Cosecha del jardín: {0}",
            "Colheita do jardim: {0}",
            "Raccolto del giardino: {0}",
            "Plony z ogrodu: {0}",
            "Урожай сада: {0}",
        },
        ["report_more"] = new[]
        {
            "+{0} more",
            "+{0} autres",
            "+{0} weitere",
            "+{0} más",
            "+{0} outros",
            "+{0} altri",
            "+{0} innych",
            "+{0} других",
        },
        ["dur_hm"] = new[] { "{0} h {1} min", "{0} h {1} min", "{0} h {1} min", "{0} h {1} min", "{0} h {1} min", "{0} h {1} min", "{0} godz. {1} min", "{0} ч {1} мин" },
        ["dur_m"] = new[] { "{0} min", "{0} min", "{0} min", "{0} min", "{0} min", "{0} min", "{0} min", "{0} мин" },
        ["dur_long"] = new[]
        {
            "more than a day",
            "plus d'un jour",
            "über einen Tag",
            "más de un día",
            "mais de um dia",
            "più di un giorno",
            "ponad dobę",
            "больше суток",
        },

        // -------------------------------------------------------- setting names

        ["s_Enabled"] = new[] { "Mod enabled", "Mod activé", "Mod aktiv", "Mod activado", "Mod ativado", "Mod attivo", "Mod włączony", "Мод включён" },
        ["s_Language"] = new[] { "Server language", "Langue du serveur", "Serversprache", "Idioma del servidor", "Idioma do servidor", "Lingua del server", "Język serwera", "Язык сервера" },
        ["s_Notifications"] = new[] { "Garden alerts", "Alertes du jardin", "Garten-Hinweise", "Avisos del jardín", "Avisos do jardim", "Avvisi del giardino", "Powiadomienia ogrodu", "Оповещения сада" },
        ["s_HarvestReport"] = new[] { "Harvest report every (min, 0 = off)", "Bilan de récolte toutes les (min, 0 = jamais)", "Erntebericht alle (Min., 0 = aus)", "Informe de cosecha cada (min, 0 = no)", "Relatório de colheita a cada (min, 0 = não)", "Resoconto del raccolto ogni (min, 0 = mai)", "Raport plonów co (min, 0 = wył.)", "Отчёт об урожае каждые (мин, 0 = выкл.)" },
        ["s_HarvestTrees"] = new[] { "Also chop castle trees", "Abattre aussi les arbres du château", "Auch Burgbäume fällen", "Talar también los árboles del castillo", "Cortar também as árvores do castelo", "Abbattere anche gli alberi del castello", "Ścinaj też drzewa zamku", "Рубить и деревья замка" },
        ["s_FertilizerChest"] = new[] { "Fertilizer chest names", "Noms du coffre Fertilizer", "Namen der Fertilizer-Truhe", "Nombres del cofre Fertilizer", "Nomes do baú Fertilizer", "Nomi del baule Fertilizer", "Nazwy skrzyni Fertilizer", "Названия сундука Fertilizer" },
        ["s_HarvestChest"] = new[] { "Harvest chest names", "Noms des coffres de récolte", "Namen der Erntetruhen", "Nombres de los cofres de cosecha", "Nomes dos baús de colheita", "Nomi dei bauli del raccolto", "Nazwy skrzyń na plony", "Названия сундуков урожая" },
        ["s_ConsumeInterval"] = new[] { "Consumption interval (s)", "Intervalle de consommation (s)", "Verbrauchsintervall (s)", "Intervalo de consumo (s)", "Intervalo de consumo (s)", "Intervallo di consumo (s)", "Odstęp zużycia (s)", "Интервал расхода (с)" },
        ["s_ConsumeAmount"] = new[] { "Credits used per interval", "Crédits consommés par intervalle", "Verbrauch pro Intervall", "Créditos por intervalo", "Créditos por intervalo", "Crediti per intervallo", "Zużycie na odstęp", "Расход за интервал" },
        ["s_GrowthSpeed"] = new[] { "Growth speed (×)", "Vitesse de pousse (×)", "Wachstumstempo (×)", "Velocidad de crecimiento (×)", "Velocidade de crescimento (×)", "Velocità di crescita (×)", "Tempo wzrostu (×)", "Скорость роста (×)" },
        ["s_Fertilizers"] = new[] { "Fertilizer items (item:credits)", "Engrais acceptés (objet:crédits)", "Dünger (Gegenstand:Wert)", "Abonos (objeto:créditos)", "Adubos (item:créditos)", "Fertilizzanti (oggetto:crediti)", "Nawozy (przedmiot:wartość)", "Удобрения (предмет:ед.)" },
        ["s_NoWeaponRadius"] = new[] { "Radius without weapon (m)", "Rayon sans arme (m)", "Radius ohne Waffe (m)", "Radio sin arma (m)", "Raio sem arma (m)", "Raggio senza arma (m)", "Promień bez broni (m)", "Радиус без оружия (м)" },
        ["s_LinkRadius"] = new[] { "Harvest chest range (m)", "Portée des coffres de récolte (m)", "Reichweite der Erntetruhen (m)", "Alcance de los cofres de cosecha (m)", "Alcance dos baús de colheita (m)", "Portata dei bauli del raccolto (m)", "Zasięg skrzyń na plony (m)", "Дальность сундуков урожая (м)" },
    };

    /// <summary>The languages NightBloom ships, in the order of the table above.</summary>
    public static readonly string[] LanguageNames = { "English", "Français", "Deutsch", "Español", "Português", "Italiano", "Polski", "Русский" };
}
