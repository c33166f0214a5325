/*
 * Maps string keys to display text, and sprite keys to sprites, choosing the table from the
 * device's system language at the moment of each lookup. Both getters first rewrite the shared
 * activeLanguage from Application.systemLanguage, then index a nested dictionary by language first
 * and key second. Text has three tables (RUS, ENG, CHG) but sprites have only RUS and ENG, so the
 * two getters sort languages differently and activeLanguage holds whatever the latest call
 * computed. A missing key never throws to the caller: text falls back to an empty string and
 * sprites to null, and the stack trace is logged.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Localizator
{
    /// <summary>
    /// Every call to GetTextValue and GetSpriteValue writes this, so any value assigned from
    /// outside is overwritten on the next lookup. On a Chinese device it reads CHG after a text
    /// lookup but ENG after a sprite lookup.
    /// </summary>
    public static Language activeLanguage;
    /// <summary>
    /// Text tables, indexed as [language][key]. Keys are compared exactly and case matters, so a
    /// key must match its entry character for character. All three tables list the same keys. Ball
    /// names follow the pattern category plus underscore plus index, with indices 0 to 9 for
    /// Antistress and Physic and 0 to 5 for Slime. A new key needs an entry in every table, or that
    /// language shows an empty string. The initializer calls Add, so a duplicate key inside one
    /// table throws while the class is being initialized.
    /// </summary>
    private static Dictionary<Language, Dictionary<string,string>> _localizedTexts = new Dictionary<Language, Dictionary<string,string>>()
    {
        { 
            Language.RUS,
            new Dictionary<string,string>()
            {
                {  "AddCoins", "Добавить 100 баблов?" },
                {  "Close", "Закрыть" },
                {  "no", "Нет" },
                {  "yes", "Да" },
                {  "Back", "Назад" },
                {  "later", "Позже" },
                {  "send", "Отправить" },
                {  "сomment", "Ваш комментарий..." },
                {  "thanks", "Спасибо!"},


                {  "rate", "Расслабился? Пора оценить игру!" },
                {  "rateBtn", "Оценить" },
                {  "AdsIsNotReady", "Реклама не загружена" },

                {  "About", "Инфо" },
                {  "accept", "Принять" },
                {  "settings", "Настройки" },
                {  "On", "Вкл" },
                {  "Off", "Выкл" },
                {  "Privacy Policy", "Политика конфиденциальности" },

                //Scenes 
                //Customization
                {  "balls", "Мячи" },
                {  "standart", "Стандартный мяч" },
                {  "physics", "Физический мяч" },
                {  "customization", "Кастомизация" },
                {  "Categories", "Категории" },
                {  "Choose ball", "Выбери мяч" },
                {  "BackCategory", "Назад к категориям" },

                //MenuScene
                {  "sound", "Звук" },
                {  "music", "Музыка" },
                {  "downloadLink", "Скачать" },
                {  "more", "Еще игры" },
                {  "toSwipe", "Проведи пальцем" },
                {  "soon", "Скоро..." },
                {  "CustomLock", "Осталось открыть мячей:" },

                //Balls Name
                {  "Antistress", "Мяч антистресс" },
                {  "Physic", "Физический мяч" },
                {  "Slime", "Слизь" },
                {  "Antistress_0", "Классический" },
                {  "Antistress_1", "Ящерица" },
                {  "Antistress_2", "Бабл гам" },
                {  "Antistress_3", "Глубокие воды" },
                {  "Antistress_4", "Океан" },
                {  "Antistress_5", "Пепел" },
                {  "Antistress_6", "Ночное небо" },
                {  "Antistress_7", "Лунный свет" },
                {  "Antistress_8", "Драконье сердце" },
                {  "Antistress_9", "Клюквенный морс" },

                {  "Physic_0", "Ящерица" },
                {  "Physic_1", "Апельсин" },
                {  "Physic_2", "Фиалка" },
                {  "Physic_3", "Первый снег" },
                {  "Physic_4", "Орхидея" },
                {  "Physic_5", "Мятный чай" },
                {  "Physic_6", "Кораллы" },
                {  "Physic_7", "Леденец" },
                {  "Physic_8", "Весна" },
                {  "Physic_9", "Замерзшая вода" },

                {  "Slime_0", "Рептилоид" },
                {  "Slime_1", "Бабл гам" },
                {  "Slime_2", "Желток" },
                {  "Slime_3", "Лагуна" },
                {  "Slime_4", "Виноград" },
                {  "Slime_5", "Лимонное желе" },
            }
        },    
        { 
            Language.ENG,
            new Dictionary<string,string>()
            {
                {  "AddCoins", "Add 100 Bubbles?" },
                {  "Close", "Close" },
                {  "no", "No" },
                {  "yes", "Yes" },
                {  "Back", "Back" },
                {  "later", "Later" },
                {  "send", "Commit" },
                {  "сomment", "Your comment..." },
                {  "thanks", "Thank you!"},


                {  "rate", "Relaxed? Time to rate the game!" },
                {  "rateBtn", "Rate" },
                {  "AdsIsNotReady", "Ads is not ready" },

                {  "About", "About" },
                {  "accept", "Accept" },
                {  "settings", "Settings" },
                {  "On", "On" },
                {  "Off", "Off" },
                {  "Privacy Policy", "Privacy Policy" },

     
                {  "balls", "Balls" },
                {  "standart", "Standard ball" },
                {  "physics", "Physics ball" },
                {  "customization", "Customization" },
                {  "Categories", "Categories" },
                {  "Choose ball", "Choose ball" },
                {  "BackCategory", "Back to category" },

               
                {  "sound", "Sound" },
                {  "music", "Music" },
                {  "downloadLink", "Download" },
                {  "more", "More games" },
                {  "toSwipe", "Swipe" },
                {  "soon", "Coming soon..." },
                {  "CustomLock", "It remains to open the balls:" },

                //Balls Name
                {  "Antistress", "Antistress ball" },
                {  "Physic", "Physic ball" },
                {  "Slime", "Slime" },
                {  "Antistress_0", "Classic red" },
                {  "Antistress_1", "Lizard" },
                {  "Antistress_2", "Bubble gum" },
                {  "Antistress_3", "Deep water" },
                {  "Antistress_4", "Ocean" },
                {  "Antistress_5", "Ashes" },
                {  "Antistress_6", "Night sky" },
                {  "Antistress_7", "Moonlight" },
                {  "Antistress_8", "Dragon fruit" },
                {  "Antistress_9", "Cranberry juice" },

                {  "Physic_0", "Lizard" },
                {  "Physic_1", "Orange" },
                {  "Physic_2", "Violet" },
                {  "Physic_3", "First snow" },
                {  "Physic_4", "Orchid" },
                {  "Physic_5", "Mint tea" },
                {  "Physic_6", "Coral" },
                {  "Physic_7", "Lollipop" },
                {  "Physic_8", "Spring" },
                {  "Physic_9", "Frozen water" },

                {  "Slime_0", "Alien lizard" },
                {  "Slime_1", "Bubble gum" },
                {  "Slime_2", "Yolk" },
                {  "Slime_3", "Lagoon" },
                {  "Slime_4", "Grapes" },
                {  "Slime_5", "Lemon jelly" },
            }
        },
        { 
            Language.CHG,
            new Dictionary<string,string>()
            {
                {  "AddCoins", "添加100个气泡?" },
                {  "Close", "关闭" },
                {  "no", "取消" },
                {  "yes", "确认" },
                {  "Back", "返回" },
                {  "later", "之后" },
                {  "send", "做出" },
                {  "сomment", "你的评论..." },
                {  "thanks", "谢谢!"},


                {  "rate", "轻松的是时候给比赛打分了!" },
                {  "rateBtn", "Rate" },
                {  "AdsIsNotReady", "广告还没准备好" },

                {  "About", "关于" },
                {  "accept", "确认" },
                {  "settings", "设置" },
                {  "On", "开" },
                {  "Off", "关" },
                {  "Privacy Policy", "隐私政策" },

     
                {  "balls", "球" },
                {  "standart", "标准球" },
                {  "physics", "物理球" },
                {  "customization", "定制" },
                {  "Categories", "类别" },
                {  "Choose ball", "选球" },
                {  "BackCategory", "回到分类" },

               
                {  "sound", "音效" },
                {  "music", "音乐" },
                {  "downloadLink", "下载" },
                {  "more", "更多精彩" },
                {  "toSwipe", "滑动" },
                {  "soon", "马上就来..." },
                {  "CustomLock", "现在还需要打开球:" },

                //Balls Name
                {  "Antistress", "抗应力球" },
                {  "Physic", "健身球" },
                {  "Slime", "史莱姆" },
                {  "Antistress_0", "经典红色" },
                {  "Antistress_1", "蜥蜴" },
                {  "Antistress_2", "泡泡糖" },
                {  "Antistress_3", "深水" },
                {  "Antistress_4", "海洋" },
                {  "Antistress_5", "灰烬" },
                {  "Antistress_6", "夜空" },
                {  "Antistress_7", "月光" },
                {  "Antistress_8", "火龙果" },
                {  "Antistress_9", "蔓越莓汁" },

                {  "Physic_0", "蜥蜴" },
                {  "Physic_1", "橙色" },
                {  "Physic_2", "紫罗兰色" },
                {  "Physic_3", "初雪" },
                {  "Physic_4", "兰花" },
                {  "Physic_5", "薄荷茶" },
                {  "Physic_6", "珊瑚" },
                {  "Physic_7", "棒棒糖" },
                {  "Physic_8", "春天" },
                {  "Physic_9", "冷冻水" },

                {  "Slime_0", "外来蜥蜴" },
                {  "Slime_1", "泡泡糖" },
                {  "Slime_2", "蛋黄" },
                {  "Slime_3", "礁湖" },
                {  "Slime_4", "葡萄" },
                {  "Slime_5", "柠檬果冻" },
            }
        }
    };
    /// <summary>
    /// Sprite tables, holding only the "title" entry, for RUS and ENG. Resources.Load runs once,
    /// during the static initialization of the class. It gives null for an asset not found under a
    /// Resources folder, so a missing logo is stored as null rather than failing.
    /// </summary>
    private static Dictionary<Language, Dictionary<string, Sprite>> _localizedSprites = new Dictionary<Language, Dictionary<string, Sprite>>()
    {
        {
          Language.RUS,
          new Dictionary<string, Sprite>()
          {
              { "title", Resources.Load<Sprite>("logo_rus")  }
           }

        },
        {
          Language.ENG,
          new Dictionary<string, Sprite>()
          {
              {  "title", Resources.Load<Sprite>("logo_eng")  }
           }
        }
    };

    /// <summary>
    /// Returns the text for key in the device language, or an empty string when the key is absent.
    /// Every call repeats the language check, so a change of system language is picked up on the
    /// next call. Example: key "yes" on a German device resolves to ENG and returns "Yes", while an
    /// unknown key returns "" and logs a stack trace.
    /// </summary>
    public static string GetTextValue(string key)
    {
        // Text lookup maps Russian devices to RUS, Chinese devices to CHG and every other device
        // to ENG.
        if(Application.systemLanguage == SystemLanguage.Russian)
        {
           activeLanguage = Language.RUS;
        }
        else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified
            || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
           activeLanguage = Language.CHG;
        }
        else
        {
           activeLanguage = Language.ENG;
        }

        // Fallback returned whenever the lookup below throws.
        string value = "";

        try
        {
            // A key absent from the active table throws KeyNotFoundException and a null key throws
            // ArgumentNullException; both land in the catch below.
            value = _localizedTexts[activeLanguage][key];
        }
        catch (System.Exception ex)
        {
            // Logs only the stack trace; the empty fallback is then returned.
            Debug.Log(ex.StackTrace);
        }
        return value;
    }

    /// <summary>
    /// Returns the sprite for key, or null when it is absent. Unlike GetTextValue, it knows only
    /// Russian versus everything else, because there is no CHG sprite table. Chinese devices
    /// therefore get the ENG "title" sprite, and this call sets activeLanguage to ENG for them.
    /// </summary>
    public static Sprite GetSpriteValue(string key)
    {
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            activeLanguage = Language.RUS;
        }
        else
        {
            activeLanguage = Language.ENG;
        }

        try
        {
            // An unknown key throws here and is handled below.
            return _localizedSprites[activeLanguage][key];
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.StackTrace);
            // Callers get null here and must check for it before use.
            return null;
        }

    }
}
