/*
 * Holds the game's shared state as static fields: score and coin counters, sound and music
 * switches, social-network profile data and friend lists, level progress, shop prices and UI text.
 * Text comes in two forms: single Russian strings, and four-entry arrays that callers index with
 * Select_Language. Several arrays are parallel by index and their lengths must stay matched: the
 * three friend arrays, the two control arrays, and the eight-entry item tables with cost_item.
 * Everything except music is static, so every scene and script reads and writes the same values.
 */
using UnityEngine;

public class Global {

	public static int num_score = 0;//счетчик очков.
	public static int num_bunny = 0;//количество монет в игре для казино
	public static int max_bunny = 0;//макасис монет в игре.

	public static bool sound_onoff = true;
	public static bool dead_player = false;//проигрыш в игре трясущего.
	/// <summary>
	/// These hold profile data for the VK social network and stay null until set. social_game uses
	/// 1 for that network.
	/// </summary>
	public static string vk_name = null;
	public static string vk_id = null;
	public static string vk_photo = null;
	public static int visits = 0;
	public static bool star_send = false;
	public static bool music_onoff = true;

	//рейтинг
	public static bool score_refresh = true;//обновление рейтинга высылаем

	//информация
	public static string str_next = "Еще";
	public static string str_back = "Назад";
	public static string str_close = "Закрыть";
	public static string str_shop = "ПОДАРКИ";
	/// <summary>
	/// Strings containing {0} are string.Format templates. Here {0} takes the coin count, so 150
	/// gives "ПОДАРКИ - У Вас монет (150)".
	/// </summary>
	public static string str_shop_money = "ПОДАРКИ - У Вас монет ({0})";
	public static string str_shop_moneyno = "ПОДАРКИ - У Вас нехватает монет ({0}), для подарка.";
	public static string str_shop_frends_priz = "Выберите Друга, кому желаете сделать подарок.";
	public static string str_shop_sebepodarok = "СДЕЛАТЬ СЕБЕ ПОДАРОК";
	public static string str_priglasit = "Пригласить";
	public static string str_nawall = "На стену";
	public static string str_test = null;
	public static int str_num = 0;
	public static string str_bay = "ЦЕНА ({0})";


	//информация окна ТОП {0} = Место {1} = Имя {2} = Количество монет {3} = количество очков
	public static string str_windows = "ТОП             ИМЯ                 МОНЕТ            ОЧКОВ";

	/// <summary>
	/// In this wall-post text, {0} takes the record value.
	/// </summary>
	public static string str_send1 = "Мой Рекод в игре Приключения Литл Пони {0}. Вы сможете стать лучше меня? Играйте тут: vk.com/app<VK_APP_ID>";
	/// <summary>
	/// Holds a JavaScript window.open call as text rather than a readable message.
	/// </summary>
	public static string str_send2 = "window.open('http://games.example/igry-poni/','игры дружба это чудо мой маленький пони')";
	public static string str_send3 = "Игра Литл Пони приключения Пинки Пай. Другие игры Дружба это Чудо тут: http://games.example/igry-poni/";
	public static string str_send4 = "Мой скромный Подарок для тебя. Жду ответный подарок: vk.com/app<VK_APP_ID>";

	//друзья
	public static string[] frends_id = new string[1024];
	/// <summary>
	/// Together with frends_id above, these form three parallel arrays that share one index and
	/// have room for 1024 entries. frends_num counts how many slots, starting from index 0, are
	/// filled.
	/// </summary>
	public static string[] frends_foto = new string[1024];
	public static string[] frends_name = new string[1024];
	public static int frends_num = 0;

	/// <summary>
	/// Five flags, each paired by index with the object at the same index in androd_control_object.
	/// </summary>
	public static bool[] androd_control = new bool[5];
	public static GameObject[] androd_control_object = new GameObject[5];

	/// <summary>
	/// Each localized array has four entries in Select_Language order: 0 Russian, 1 English, 2
	/// German, 3 Spanish. For example, str_lider[Select_Language] with the default 1 gives
	/// "Rating". Every such array needs all four entries, or that index throws.
	/// </summary>
	public static string[] str_lider = new string[]{
		"Рейтинг",
		"Rating",
		"Rating",
		"Rating"
	};

	/// <summary>
	/// {0} takes a name and {1} a score, with \n breaking the line between them.
	/// </summary>
	public static string[] str_name_score = new string[] {
		"{0} \n очков: {1}",
		"{0} \n score: {1}",
		"{0} \n score: {1}",
		"{0} \n puntos: {1}"
	};

	public static string[] str_alert = new string[] {
		"Сообщение",
		"Alert",
		"Alert",
		"Alert"
	};

	public static string[] str_you_sure = new string[] {
		"Вы уверены, что хотите выйти из игры?",
		"Are you sure you want to quit the game?",
		"Are you sure you want to quit the game?",
		"Seguro que deseas abandonar el juego?"
	};

	public static string[] str_quit = new string[] {
		"Да",
		"Quit",
		"Quit",
		"Sí"
	};

	public static string[] str_return = new string[] {
		"Нет",
		"Return",
		"Return",
		"Return"
	};

	public static string[] str_start = new string[] {
		"СТАРТ",
		"PLAY",
		"START",
		"INICIO"
	};


	/// <summary>
	/// Eight slots, matching the eight items in cost_item and the item text tables.
	/// </summary>
	public static int[] num_upgrade = new int[8];
	public static int[] id_weapon = new int[3];
	/// <summary>
	/// Sixty per-level slots, indexed 0 to 59.
	/// </summary>
	public static int[] levelstar = new int[60];

	public static int level_select = 0;
	public static int level_open = 1;

	public static int state_game = 10;
	public static int social_game = 0;//0 нет 1 вконтакте
	/// <summary>
	/// Defaults to 1 (English). Localization.Start replaces it with the saved or system language.
	/// If the system language matches none of the four and nothing was saved, it stays 1.
	/// </summary>
	public static int Select_Language = 1;
	public static int icon_game = 0;

	/// <summary>
	/// This is the only instance field, so reading it needs a Global object, unlike everything else
	/// here.
	/// </summary>
	public AudioClip music;

	public static int num_monet = 200;
	public static int pod_level = 0;

	public static string[] str_start2 = new string[] {
		"СТАРТ",
		"START",
		"START",
		"INICIO"
	};

	public static string[] str_continue = new string[] {
		"ПРОДОЛЖИТЬ",
		"CONTINUE",
		"WEITER",
		"CONTINUAR"
	};

	public static string[] dialog_bay = new string[] {
		"КУПИТЬ: {0}",
		"BUY: {0}",
		"KAUFEN: {0}",
		"COMPRAR: {0}"
	};

	public static string[] dialog_upgrade = new string[] {
		"АПГРЕЙД: {0}",
		"UPGRADE: {0}",
		"UPGRADE: {0}",
		"POTENCIAR: {0}"
	};

	public static string[] dialog_txt2 = new string[] {
		"Выберите Уровень",
		"Select Level",
		"Wählen Sie Die Ebene",
		"HSeleccionar Nivel"
	};

	public static string[] dialog_level = new string[] {
		"УРОВЕНЬ: {0}",
		"LEVEL: {0}",
		"LEVEL: {0}",
		"NIVEL: {0}"
	};

	/// <summary>
	/// The item description tables are separate per-language arrays of eight entries each. Their
	/// index matches cost_item and the item_upgrade tables. They are not indexed by
	/// Select_Language, so the caller must pick the table for the current language.
	/// </summary>
	public static string[] item_info_rus = new string[] {
		"ЛАЗЕРЬ - смертельный луч, разрушает линию планет",
		"РАКЕТА - уничтожает планеты в радиусе",
		"ПЛАЗМА - мощный смертельный луч, разрушает три линии планет",
		"ЗАМОРАЖИВАТЕЛЬ - замедляет скорость планет",
		"СОЗДАТЕЛЬ - создает планету подходящую к любой планете",
		"ВРЕМЕННОЙ ПОТОК - планеты двигаются в обратную сторону",
		"УНИЧТОЖИТЕЛЬ - взрывает все планеты. Цвета планеты в корабле",
		"ПЕРЕЗАГРУЗКА - очищает все планеты звездного пути"
	};

	/// <summary>
	/// Prices by item index. For example, index 2 costs 600 and index 7 costs 15000, each pairing
	/// with entry 2 or 7 of every item text table.
	/// </summary>
	public static int[] cost_item = new int[] {
		200,
		50,
		600,
		500,
		300,
		1500,
		4000,
		15000
	};

	public static string[] item_info_en = new string[] {
		"LASERS - a deadly beam, destroys planets line",
		"ROCKET - destroys the planet within a radius of",
		"PLASMA - powerful death ray, destroying three lines of the planets",
		"FREEZER - slows the planet",
		"CREATOR - creates a planet suitable to any planet",
		"FLOW TIME - planets move in the opposite direction",
		"EXTERMINATOR - explodes all the planets. The colors of the planet in the ship",
		"RESTART - clears all the planets Star Trek"
	};

	public static string[] item_info_de = new string[] {
		"LASER - eine tödliche Strahlen zerstört Planeten line",
		"ROCKET - zerstört den Planeten in einem Umkreis von",
		"PLASMA - mächtige Todesstrahl zerstört drei Zeilen der Planeten",
		"FREEZER - verlangsamt den Planeten",
		"CREATOR - schafft eine geeignete jedem Planeten Planeten",
		"Auslaufzeit - Planeten bewegen sich in entgegengesetzter Richtung",
		"EXTERMINATOR - explodiert alle Planeten Die Farben des Planeten auf dem Schiff",
		"NEUSTART - löscht alle Planeten Star Trek"
	};

	/// <summary>
	/// Holds Spanish text, the language that Select_Language index 3 uses.
	/// </summary>
	public static string[] item_info_it = new string[] {
		"Lasers - un rayo mortal, destruye planetas línea",
		"ROCKET - destruye el planeta dentro de un radio de",
		"PLASMA - rayo de la muerte de gran alcance, destruyendo tres líneas de los planetas",
		"FREEZER - retarda el planeta",
		"ARTISTA - crea un planeta apto para cualquier planeta",
		"TIEMPO DE FLUJO - planetas se mueven en la dirección opuesta",
		"EXTERMINATOR - explota todos los planetas Los colores del planeta en la nave.",
		"REINICIO - borra todos los planetas de Star Trek"
	};

	/// <summary>
	/// Upgrade effect text per item, using the same eight-entry indexing as cost_item.
	/// </summary>
	public static string[] item_upgrade_rus = new string[] {
		"АПГРЕЙД: Ускоряет время перезарядки",
		"АПГРЕЙД: Увеличивает радиус взрыва",
		"АПГРЕЙД: Ускоряет время перезарядки",
		"АПГРЕЙД: Увеличивает длительность замедления",
		"АПГРЕЙД: Ускоряет время перезарядки",
		"АПГРЕЙД: Ускоряет время перезарядки",
		"АПГРЕЙД: Ускоряет время перезарядки",
		"АПГРЕЙД: Ускоряет время перезарядки"
	};

	public static string[] item_upgrade_en = new string[] {
		"UPGRADE: Speeds cooldown",
		"UPGRADE: Increases the blast radius",
		"UPGRADE: Speeds cooldown",
		"UPGRADE: Increases the duration of the deceleration",
		"UPGRADE: Speeds cooldown",
		"UPGRADE: Speeds cooldown",
		"UPGRADE: Speeds cooldown",
		"UPGRADE: Speeds cooldown"
	};

	public static string[] item_upgrade_de = new string[] {
		"UPGRADE: Beschleunigt Abklingzeit",
		"UPGRADE: Erhöht die Explosionsradius",
		"UPGRADE: Beschleunigt Abklingzeit",
		"UPGRADE: Erhöht die Dauer der Verzögerung",
		"UPGRADE: Beschleunigt Abklingzeit",
		"UPGRADE: Beschleunigt Abklingzeit",
		"UPGRADE: Beschleunigt Abklingzeit",
		"UPGRADE: Beschleunigt Abklingzeit"
	};

	public static string[] item_upgrade_it = new string[] {
		"POTENCIAR: Acelera el tiempo de reutilización",
		"POTENCIAR: Aumenta el radio de la explosión",
		"POTENCIAR: Acelera el tiempo de reutilización",
		"POTENCIAR: Aumenta la duración de la desaceleración",
		"POTENCIAR: Acelera el tiempo de reutilización",
		"POTENCIAR: Acelera el tiempo de reutilización",
		"POTENCIAR: Acelera el tiempo de reutilización",
		"POTENCIAR: Acelera el tiempo de reutilización"
	};

	public static string[] str_victory = new string[] {
		"ПОБЕДА",
		"VICTORY",
		"VICTORY",
		"VICTORIA"
	};

	public static string[] str_defaut = new string[] {
		"ПОРАЖЕНИЕ",
		"DEFEAT",
		"NIEDERLAGE",
		"DERROTA"
	};

	public static string[] str_story = new string[] {
		"МАГАЗИН",
		"STORE",
		"STORE",
		"TIENDA"
	};

	public static string[] str_restart = new string[] {
		"ПОВТОРИТЬ",
		"REPEAT",
		"REPEAT",
		"REPEAT"
	};

	public static string[] str_startagain = new string[] {
		"НАЧАТЬ ЗАНОВО?",
		"START AGAIN?",
		"NEUE SUCHE?",
		"Empezar de nuevo?"
	};

	public static string[] str_yes = new string[] {
		"ДА",
		"YES",
		"JA",
		"SÍ"
	};

	public static string[] str_no = new string[] {
		"НЕТ",
		"NO",
		"NEIN",
		"NO"
	};

	public static string[] str_map = new string[] {
		"КАРТА",
		"MAP",
		"MAP",
		"MAPA"
	};

}
