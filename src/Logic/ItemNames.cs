/*
 * Turns numeric item GUIDs into display names for reports, in the language the caller asks for. A
 * private dictionary maps each signed int GUID to an array of localised names, and the array
 * position of a language matches that code's position in Lang.Codes. Get looks a GUID up there;
 * for GUIDs the map lacks, it falls back to Readable, which cleans up an internal prefab name the
 * caller supplies, or else to the number with a '#' prefix. Summary builds on Get and turns a
 * count table into one short comma-separated line with an optional "more" tail. None of the
 * methods write to the map, so they can be called in any order.
 */
using System.Collections.Generic;
using System.Linq;

namespace NightBloom.Logic;

/// <summary>The game's own item names, localised. Prefab GUID → names in Lang.Codes order.</summary>
public static class ItemNames
{
    /// <summary>
    /// Counts GUID keys in the map, not names or languages. Distinct GUIDs that carry the same name
    /// each add one, so this can exceed the number of different names a user would see.
    /// </summary>
    public static int Count => official.Count;

    /// <summary>Localised official in-game name for a prefab GUID; internal name (or #GUID) if unknown.</summary>
    public static string Get(int guid, string lang, string? internalName = null)
    {
        // A GUID found in the map always resolves from the map. Any internalName passed in is
        // ignored in that case, even when it is given.
        if (official.TryGetValue(guid, out var names))
        {
            // Array.IndexOf uses default string equality, so lang must match an entry of
            // Lang.Codes exactly, including case, to select a translation. A code that is not in
            // the list gives -1, and the guard below then sends the call to the index-0 fallback
            // instead of throwing.
            int idx = System.Array.IndexOf(Lang.Codes, lang);
            // Three guards must all pass before a translation is used. The code must have been
            // found. The array must be long enough to hold a slot at that position, so a language
            // added to Lang.Codes without lengthening every array falls back instead of throwing.
            // The slot must not be an empty string. For example, if lang sits at index 2, the
            // "Bone Sword" entry returns "Knochenschwert". If lang sits at an index that some
            // array lacks, that item returns its index-0 name.
            if (idx >= 0 && idx < names.Length && names[idx].Length > 0) return names[idx];
            // Index 0 holds the English name in the entries, so unknown codes, short arrays and
            // blank translations all end up with it. This line assumes every array has at least
            // one element: an empty array would throw here. An empty string at index 0 is returned
            // as it is, because no further check follows.
            return names[0];                                            // en base as fallback per language
        }
        // Reached only for GUIDs outside the map. A non-null internal name is cleaned up by
        // Readable. Otherwise the raw number is shown after a '#', so GUID -42 becomes "#-42". An
        // empty internalName is not null, so it goes to Readable, which returns "" unchanged
        // because no tokens survive. A caller that wants the '#' form must pass null, not "".
        return internalName is not null ? Readable(internalName) : $"#{guid}";
    }

    /// <summary>Last-resort readable form of an internal prefab name: drop generic prefix/tier tokens, split CamelCase.</summary>
    public static string Readable(string internalName)
    {
        // Underscores separate tokens. RemoveEmptyEntries drops the empty pieces that leading,
        // trailing or doubled underscores would leave, so "Item__Wood_" splits into just "Item"
        // and "Wood". The result goes into a List so RemoveAll can filter it in place. A null name
        // would throw here, and Get only calls this method with a non-null name.
        var toks = internalName.Split('_', System.StringSplitOptions.RemoveEmptyEntries).ToList();
        // A token is dropped only when it equals one of these words exactly, with the same case.
        // "item", "Items" or "ItemWood" are kept. "Plants" is listed beside "Plant" because the
        // match is on the whole token, not on a prefix.
        string[] skip = { "Item", "Ingredient", "Plant", "Building", "Plants", "Consumable", "Weapon" };
        // Besides the listed words, any three-character token that starts with 'T' followed by a
        // digit counts as a tier tag and is removed. The third character is never checked, so
        // "T01" and "T1x" both go, while "T1", "T100" and "t01" stay. RemoveAll keeps the
        // surviving tokens in their original order.
        toks.RemoveAll(p => skip.Contains(p) || (p.Length == 3 && p[0] == 'T' && char.IsDigit(p[1])));
        // Collects the readable output. Its length also tells whether any token survived, both for
        // the separator test in the loop and for the final fallback.
        var sb = new System.Text.StringBuilder();
        // Each surviving token becomes one group of words, so every run of underscores between
        // kept tokens turns into exactly one space.
        foreach (var p in toks)
        {
            // Puts a space before every token except the first written. It tests whether the
            // builder already holds text, not the loop index, so filtered-out tokens never leave
            // stray or doubled spaces.
            if (sb.Length > 0) sb.Append(' ');
            // Copies the token one character at a time, so a space can be inserted at each
            // lower-to-upper boundary inside it.
            for (int i = 0; i < p.Length; i++)
            {
                // Adds a space before an uppercase letter only when the character before it is not
                // uppercase. "BloodRose" becomes "Blood Rose", and "Tier2Sword" becomes "Tier2
                // Sword" because a digit is not uppercase. A run of capitals stays together, so
                // "HPPotion" is left as it is. The i > 0 test means the first character of a token
                // never gets a space from this rule, since the separator line already handles
                // that.
                if (i > 0 && char.IsUpper(p[i]) && !char.IsUpper(p[i - 1])) sb.Append(' ');
                // Every character of a kept token is copied unchanged, including digits,
                // punctuation and letter case. This loop only adds spaces and never removes or
                // rewrites anything.
                sb.Append(p[i]);
            }
        }
        // If every token was filtered out, as with "Item_Plant", "T05" or "___", the original
        // string comes back unchanged instead of an empty result. A full trace:
        // "Item_Ingredient_Plant_BloodRose_T02" splits into Item, Ingredient, Plant, BloodRose and
        // T02. The first three are listed words and T02 is a tier tag, so only BloodRose survives,
        // and the output is "Blood Rose".
        return sb.Length > 0 ? sb.ToString() : internalName;
    }

    /// <summary>"Sanguine Mace ×235, Sacred Grapes ×153, …" (top <paramref name="max"/>, +N more). Internal names fill the gaps the official map leaves.</summary>
    public static string Summary(IReadOnlyDictionary<int, int> counts, string lang, int max = 4, System.Func<int, string>? internalName = null)
    {
        // Builds the whole ranked list first. Entries with a count of zero or less are discarded.
        // The rest are sorted by count, highest first, and equal counts are ordered by ascending
        // GUID, so the output does not depend on the dictionary's enumeration order. ToList keeps
        // every entry because its Count is needed for the "more" tail. Example: with {A:5, B:0,
        // C:9, D:5} and A's GUID lower than D's, the order is C, A, D, and B is dropped.
        var top = counts.Where(kv => kv.Value > 0).OrderByDescending(kv => kv.Value).ThenBy(kv => kv.Key).ToList();
        // Only the first max entries are rendered, each as "name ×count", with the count formatted
        // for the language by Lang.Number. When an internalName delegate is supplied, it runs for
        // each rendered GUID before Get, even for GUIDs the map already names, and Get then
        // ignores its result. Different GUIDs that share an official name, such as the two
        // "Merciless Iron Twinblade" keys, show up as separate parts with the same name.
        var parts = top.Take(max).Select(kv => $"{Get(kv.Key, lang, internalName?.Invoke(kv.Key))} ×{Lang.Number(lang, kv.Value)}");
        // The Select above is lazy, so names and numbers are produced here, once, as the parts are
        // joined with ", ". An empty table, or one whose counts are all zero or negative, gives ""
        // for any max of zero or more, because no tail follows.
        var s = string.Join(", ", parts);
        // When there are more positive entries than were shown, a localised tail from Lang.T is
        // added after another ", ". It uses the "report_more" key and the number of entries left
        // out. Example: seven positive entries with the default max of 4 show four parts and pass
        // 3 to Lang.T. With exactly four entries, the test fails and no tail is added.
        return top.Count > max ? s + ", " + Lang.T(lang, "report_more", top.Count - max) : s;
    }

    /// <summary>
    /// Keys are signed 32-bit prefab GUIDs, many of them negative. Each value lists one item's
    /// names in Lang.Codes order, English first, and the shown entries are sorted by key, though
    /// lookup does not depend on that order. The initializer assigns through the dictionary's
    /// indexer, so a repeated key would silently replace the earlier entry instead of throwing at
    /// type initialization. When adding items, check that the key is new and that the array order
    /// matches Lang.Codes, since any misplaced name appears under the wrong language. Several
    /// different GUIDs share the same names.
    /// </summary>
    private static readonly Dictionary<int, string[]> official = new()
    {
        [-2085919458] = new[] { "Bone Sword", "Épée d’os", "Knochenschwert", "Espada de hueso", "Espada de Ossos", "Spada d'osso", "Kościany miecz", "Костяной меч" },
        [-2081286944] = new[] { "Iron Reaper", "Faucheuse de fer", "Eisensense", "Guadaña de hierro", "Foice de Ferro", "Falce di ferro", "Żelazna kosa", "Железная коса" },
        [-2068145306] = new[] { "Cloud Dancers", "Danseurs célestes", "Wolkentänzer", "Brincanubes", "Dançarinas das Nuvens", "Danzatrici delle nubi", "Tańczące w Chmurach", "Облачные танцоры" },
        [-2060572315] = new[] { "Merciless Iron Claws", "Griffes de fer impitoyables", "Gnadenlose Eisenklauen", "Garras de hierro despiadadas", "Garras de Ferro Impiedosas", "Artigli di ferro spietati", "Bezlitosne żelazne szpony", "Безжалостные железные когти" },
        [-2053917766] = new[] { "Sanguine Reaper", "Faucheuse sanguine", "Blutsense", "Guadaña sanguinaria", "Foice Sanguínea", "Falce sanguigna", "Krwista kosa", "Кровавая коса" },
        [-2044057823] = new[] { "Sanguine Axes", "Haches sanguines", "Blutäxte", "Hachas sanguinarias", "Machados Sanguíneos", "Asce sanguigne", "Krwiste topory", "Кровавые топоры" },
        [-2037272000] = new[] { "Copper Sword", "Épée de cuivre", "Kupferschwert", "Espada de cobre", "Espada de Cobre", "Spada di rame", "Miedziany miecz", "Медный меч" },
        [-2035190786] = new[] { "Autumn Aspen Sapling", "Pousse de tremble d'automne", "Herbstespensetzling", "Retoño de álamo otoñal", "Muda de Álamo de outono", "Alberello di tremulo autunnale", "Sadzonka jesiennej osiki", "Саженец осенней осины" },
        [-2014020548] = new[] { "Hallow Wood", "Bois sacré", "Heiliges Holz", "Madera sagrada", "Madeira Sagrada", "Legno sacro", "Puste drewno", "Священная древесина" },
        [-1998017941] = new[] { "Reinforced Bone Mace", "Masse d’os renforcée", "Verstärkte Knochenkeule", "Maza de hueso reforzada", "Clava de Ossos Reforçada", "Mazza d'osso rinforzata", "Wzmocniona kościana maczuga", "Усиленная костяная булава" },
        [-1987586694] = new[] { "Hell's Clarion Spores", "Spores de clairon infernal", "Höllentrötensporen", "Esporas de clarín del infierno", "Esporos de Trombeta do Inferno", "Spore di chiarina infernale", "Zarodniki trąby piekielnej", "Споры адского рога" },
        [-1958888844] = new[] { "Bone Axes", "Haches d’os", "Knochenäxte", "Hachas de hueso", "Machados de Ossos", "Asce d'osso", "Kościane topory", "Костяные топоры" },
        [-1931117134] = new[] { "Sanguine Spear", "Lance sanguine", "Blutspeer", "Lanza sanguinaria", "Lança Sanguínea", "Lancia sanguigna", "Krwista włócznia", "Кровавое копье" },
        [-1897495615] = new[] { "Cursed Sapling", "Arbuste maudit", "Verfluchter Setzling", "Retoño maldito", "Muda Amaldiçoada", "Alberello maledetto", "Przeklęta sadzonka", "Проклятый саженец" },
        [-1800289670] = new[] { "Gloomy Sapling", "Arbuste sinistre", "Düstersetzling", "Retoño melancólico", "Muda Sombria", "Alberello tenebroso", "Ponura sadzonka", "Мрачный саженец" },
        [-1777908217] = new[] { "Sanguine Claws", "Griffes sanguines", "Blutklauen", "Garras sanguinarias", "Garras Sanguíneas", "Artigli sanguigni", "Krwawe szpony", "Кровавые когти" },
        [-1740500585] = new[] { "Gloom Wood", "Bois sinistre", "Düsterholz", "Madera melancólica", "Madeira Sombria", "Legno delle tenebre", "Ponure drewno", "Глумская древесина" },
        [-1714012261] = new[] { "Iron Mace", "Masse de fer", "Eisenkeule", "Maza de hierro", "Clava de Ferro", "Mazza di ferro", "Żelazna maczuga", "Железная булава" },
        [-1681104075] = new[] { "Sacred Grape Seed", "Graine de raisin sacré", "Heilige Traubensamen", "Semilla de uva sagrada", "Semente de Uva Sagrada", "Seme d'uva sacra", "Święte nasiona winogron", "Семя священного винограда" },
        [-1674680373] = new[] { "The Thousand Storms", "Mille tempêtes", "Die Tausend Stürme", "Mil tormentas", "Mil Tempestades", "Mille tempeste", "Tysiąc Burz", "Тысяча бурь" },
        [-1651990235] = new[] { "Merciless Iron Twinblade", "Lame jumelle de fer impitoyable", "Gnadenlose Eisenzwillingsklinge", "Hojas dobles de hierro despiadadas", "Lâmina Gêmea de Ferro Impiedosa", "Lama gemella di ferro spietata", "Bezlitosne żelazne bliźniacze ostrze", "Безжалостный железный двойной клинок" },
        [-1634108038] = new[] { "Merciless Iron Twinblade", "Lame jumelle de fer impitoyable", "Gnadenlose Eisenzwillingsklinge", "Hojas dobles de hierro despiadadas", "Lâmina Gêmea de Ferro Impiedosa", "Lama gemella di ferro spietata", "Bezlitosne żelazne bliźniacze ostrze", "Безжалостный железный двойной клинок" },
        [-1595292245] = new[] { "Dark Silver Twinblade", "Lame jumelle d’argent sombre", "Dunkelsilber-Zwillingsklinge", "Hojas dobles de plata oscura", "Lâmina Gêmea de Prata Escura", "Lama gemella d'argento scuro", "Bliźniacze ostrze z ciemnego srebra", "Двойной клинок из темного серебра" },
        [-1593377811] = new[] { "Wood", "Bois", "Holz", "Madera", "Madeira", "Legno", "Drewno", "Древесина" },
        [-1579575933] = new[] { "Iron Axes", "Haches de fer", "Eisenäxte", "Hachas de hierro", "Machados de Ferro", "Asce di ferro", "Żelazne topory", "Железные топоры" },
        [-1566269773] = new[] { "Trippy Shroom", "Champignon hallucinogène", "Schrägpilz", "Setas alucinógenas", "Cogumelo Alucinógeno", "Fungo allucinogeno", "Halucynek", "Волшебный гриб" },
        [-1495639636] = new[] { "Plague Brier Seeds", "Graines d’églantier pestilentiel", "Seuchendornsamen", "Semillas de zarza de la peste", "Sementes de Espinheiro da Peste", "Semi di rovo della peste", "Nasiona wrzośca zarazy", "Семена чумного шиповника" },
        [-1470260175] = new[] { "Dark Silver Claws", "Griffes d’argent sombre", "Dunkelsilber-Klauen", "Garras de plata oscura", "Garras de Prata Escura", "Artigli d'argento scuro", "Szpony z ciemnego srebra", "Когти из темного серебра" },
        [-1463158090] = new[] { "Bleeding Heart Seed", "Graine de cœur ensanglanté", "Blutendes-Herz-Samen", "Semilla de corazón sangriento", "Semente de Coração Sangrento", "Seme di cuore sanguinante", "Nasiono krwawiącego sera", "Семя сердцецвета" },
        [-1455388114] = new[] { "Dark Silver Sword", "Épée d’argent sombre", "Dunkelsilber-Schwert", "Espada de plata oscura", "Espada de Prata Escura", "Spada d'argento scuro", "Miecz z ciemnego srebra", "Меч из темного серебра" },
        [-1409142667] = new[] { "Plant Fibre", "Fibre végétale", "Pflanzenfaser", "Fibra de planta", "Fibra Vegetal", "Fibra vegetale", "Włókno roślinne", "Растительное волокно" },
        [-1391446205] = new[] { "Reinforced Bone Axes", "Haches d’os renforcées", "Verstärkte Knochenäxte", "Hachas de hueso reforzadas", "Machados de Ossos Reforçados", "Asce d'osso rinforzate", "Wzmocnione kościane topory", "Усиленные костяные топоры" },
        [-1386314668] = new[] { "Mourning Lily Seed", "Graine de lys éploré", "Trauerliliensamen", "Semillas de lirio de luto", "Semente de Lírio-do-Pranto", "Seme di giglio piangente", "Nasiono lilii żałobnej", "Семя скорбящей лилии" },
        [-1370210913] = new[] { "Thistle Seed", "Graine de chardon", "Distelsamen", "Semilla de cardo", "Semente de Cardo", "Seme di cardo", "Nasiono ostu", "Семя чертополоха" },
        [-1333849822] = new[] { "Iron Claws", "Griffes de fer", "Eisenklauen", "Garras de hierro", "Garras de Ferro", "Artigli di ferro", "Żelazne szpony", "Железные когти" },
        [-1289010178] = new[] { "Cotton Seed", "Graines de coton", "Baumwollsamen", "Semilla de algodón", "Semente de Algodão", "Seme di cotone", "Nasiono bawełny", "Семя хлопка" },
        [-1219959051] = new[] { "Merciless Copper Sword", "Épée de cuivre impitoyable", "Gnadenloses Kupferschwert", "Espada de cobre despiadada", "Espada de Cobre Impiedosa", "Spada di rame spietata", "Bezlitosny miedziany miecz", "Безжалостный медный меч" },
        [-1215982687] = new[] { "Shadow Sword", "Épée d’ombre", "Schattenschwert", "Espada sombría", "Espada das Sombras", "Spada d'ombra", "Cienisty miecz", "Теневой меч" },
        [-1173681254] = new[] { "Sanguine Greatsword", "Grande épée sanguine", "Blut-Großschwert", "Espadón sanguíneo", "Espada de Duas Mãos Sanguínea", "Spadone sanguigno", "Sangwiniczny miecz dwuręczny", "Кровавый двуручный меч" },
        [-1130238142] = new[] { "Dark Silver Axes", "Haches d’argent sombre", "Dunkelsilber-Äxte", "Hachas de plata oscura", "Machados de Prata Escura", "Asce d'argento scuro", "Topory z ciemnego srebra", "Топоры из темного серебра" },
        [-1122389049] = new[] { "Iron Twinblade", "Lame jumelle de fer", "Eisenzwillingsklinge", "Hojas dobles de hierro", "Lâmina Gêmea de Ferro", "Lama gemella di ferro", "Żelazne bliźniacze ostrze", "Железный двойной клинок" },
        [-1043479168] = new[] { "Cypress Sapling", "Jeune cyprès", "Zypressensetzling", "Retoño de ciprés", "Muda de Cipreste", "Alberello di cipresso", "Sadzonka cyprysu", "Саженец кипариса" },
        [-1042299347] = new[] { "Merciless Copper Slashers", "Trancheuses de cuivre impitoyables", "Gnadenlose Kupferschlitzer", "Karambit de cobre despiadado", "Retalhadoras de Cobre Impiedosas", "Roncole di rame spietate", "Bezlitosne miedziane ostrza", "Безжалостные медные клинки" },
        [-996999913] = new[] { "Talons of the Lich Beast", "Serres de la liche", "Krallen der Lich-Bestie", "Zarpas de liche bestia", "Garras da Fera Morta-viva", "Artigli della bestia non morta", "Szpony Lisza", "Когти зверя-лича" },
        [-960205578] = new[] { "Dark Silver Whip", "Fouet d’argent sombre", "Dunkelsilber-Peitsche", "Látigo de plata oscura", "Chicote de Prata Escura", "Frusta d'argento scuro", "Bicz z ciemnego srebra", "Плеть из темного серебра" },
        [-926928101] = new[] { "Corrupted Flower", "Fleur corrompue", "Verdorbene Blume", "Flor corrupta", "Flor Corrompida", "Fiore corrotto", "Spaczony kwiat", "Оскверненный цветок" },
        [-922125625] = new[] { "Merciless Iron Reaper", "Faucheuse de fer impitoyable", "Gnadenlose Eisensense", "Guadaña de hierro despiadada", "Foice de Ferro Impiedosa", "Falce di ferro spietata", "Bezlitosna żelazna kosa", "Безжалостная железная коса" },
        [-903587404] = new[] { "Iron Sword", "Épée de fer", "Eisenschwert", "Espada de hierro", "Espada de Ferro", "Spada di ferro", "Żelazny miecz", "Железный меч" },
        [-859437190] = new[] { "Mortira's Lament", "Lamentation de Mortira", "Mortiras Klage", "Lamento de Mortira", "Lamento de Mortira", "Gemito di Mortira", "Lament Śmierci", "Плач Мортиры" },
        [-850142339] = new[] { "Sanguine Spear", "Lance sanguine", "Blutspeer", "Lanza sanguinaria", "Lança Sanguínea", "Lancia sanguigna", "Krwista włócznia", "Кровавое копье" },
        [-847062445] = new[] { "Iron Whip", "Fouet de fer", "Eisenpeitsche", "Látigo de hierro", "Chicote de Ferro", "Frusta di ferro", "Żelazny bicz", "Железная плеть" },
        [-796306296] = new[] { "Reinforced Bone Sword", "Épée d’os renforcée", "Verstärktes Knochenschwert", "Espada de hueso reforzada", "Espada de Ossos Reforçada", "Spada d'osso rinforzata", "Wzmocniony kościany miecz", "Усиленный костяной меч" },
        [-774462329] = new[] { "Sanguine Sword", "Épée sanguine", "Blutschwert", "Espada sanguinaria", "Espada Sanguínea", "Spada sanguigna", "Krwisty miecz", "Кровавый меч" },
        [-768054337] = new[] { "Iron Greatsword", "Grande épée de fer", "Eisen-Großschwert", "Espadón de hierro", "Espada de Duas Mãos de Ferro", "Spadone di ferro", "Żelazny miecz dwuręczny", "Железный двуручный меч" },
        [-699863795] = new[] { "Sanguine Twinblade", "Lame jumelle sanguine", "Blutzwillingsklinge", "Hojas dobles sanguinarias", "Lâmina Gêmea Sanguínea", "Lama gemella sanguigna", "Krwawe bliźniacze ostrze", "Кровавый двойной клинок" },
        [-671246832] = new[] { "The Morning Star", "Étoile du matin", "Der Morgenstern", "Estrella del alba", "Estrela Matinal", "Stella del mattino", "Gwiazda Poranna", "Моргенштерн" },
        [-655095317] = new[] { "Sanguine Whip", "Fouet sanguin", "Blutpeitsche", "Látigo sanguinario", "Chicote Sanguíneo", "Frusta sanguigna", "Krwawy bicz", "Кровавая плеть" },
        [-626353315] = new[] { "Oak Sapling", "Jeune chêne", "Eichensetzling", "Retoño de roble", "Muda de Carvalho", "Alberello di quercia", "Sadzonka dębu", "Саженец дуба" },
        [-608131642] = new[] { "Grave Dust", "Poussière de tombe", "Grabstaub", "Polvo de tumba", "Pó de Túmulo", "Polvere di tomba", "Grobowy pył", "Могильный прах" },
        [-598100816] = new[] { "Thistle", "Chardon", "Distel", "Cardo", "Cardo", "Cardo", "Oset", "Чертополох" },
        [-588909332] = new[] { "Bone Slashers", "Trancheuses d’os", "Knochenschlitzer", "Karambit de hueso", "Retalhadoras de Ossos", "Roncole d'osso", "Kościane ostrza", "Костяные клинки" },
        [-491969324] = new[] { "Merciless Copper Axes", "Haches de cuivre impitoyable", "Gnadenlose Kupferäxte", "Hachas de cobre despiadadas", "Machados de Cobre Impiedosos", "Asce di rame spietate", "Bezlitosne miedziane topory", "Безжалостные медные топоры" },
        [-473351958] = new[] { "Sunflower Seed", "Graine de tournesol", "Sonnenblumensamen", "Semilla de girasol", "Semente de Girassol", "Seme di girasole", "Nasiono słonecznika", "Семя подсолнечника" },
        [-465491217] = new[] { "Shadow Reaper", "Faucheuse d’ombre", "Schattensense", "Guadaña sombría", "Foice das Sombras", "Falce d'ombra", "Cienista kosa", "Теневая коса" },
        [-435501075] = new[] { "Merciless Iron Sword", "Épée de fer impitoyable", "Gnadenloses Eisenschwert", "Espada de hierro despiadada", "Espada de Ferro Impiedosa", "Spada di ferro spietata", "Bezlitosny żelazny miecz", "Безжалостный железный меч" },
        [-410008482] = new[] { "Corrupted Flower Seed", "Graine de fleur corrompue", "Verdorbene Blumensamen", "Semilla de flor corrupta", "Semente de Flor Corrompida", "Seme di fiore corrotto", "Spaczone nasiono kwiatu", "Семя оскверненного цветка" },
        [-363718499] = new[] { "Mourning Lily", "Lys éploré", "Trauerlilie", "Lirio de luto", "Lírio-do-Pranto", "Giglio piangente", "Lilia żałobna", "Скорбящая лилия" },
        [-352704566] = new[] { "Dark Silver Spear", "Lance d’argent sombre", "Dunkelsilber-Speer", "Lanza de plata oscura", "Lança de Prata Escura", "Lancia d'argento scuro", "Włócznia z ciemnego srebra", "Копье из темного серебра" },
        [-331345186] = new[] { "Copper Mace", "Masse de cuivre", "Kupferkeule", "Maza de cobre", "Clava de Cobre", "Mazza di rame", "Miedziana maczuga", "Медная булава" },
        [-314614708] = new[] { "Iron Slashers", "Trancheuses de fer", "Eisenschlitzer", "Karambit de hierro", "Retalhadoras de Ferro", "Roncole di ferro", "Żelazne ostrza", "Железные клинки" },
        [-297349982] = new[] { "Sanguine Twinblade", "Lame jumelle sanguine", "Blutzwillingsklinge", "Hojas dobles sanguinarias", "Lâmina Gêmea Sanguínea", "Lama gemella sanguigna", "Krwawe bliźniacze ostrze", "Кровавый двойной клинок" },
        [-276593802] = new[] { "Merciless Iron Mace", "Masse de fer impitoyable", "Gnadenlose Eisenkeule", "Maza de hierro despiadada", "Clava de Ferro Impiedosa", "Mazza di ferro spietata", "Bezlitosna żelazna maczuga", "Безжалостная железная булава" },
        [-184713893] = new[] { "Dark Silver Mace", "Masse d’argent sombre", "Dunkelsilber-Keule", "Maza de plata oscura", "Clava de Prata Escura", "Mazza d'argento scuro", "Maczuga z ciemnego srebra", "Булава из темного серебра" },
        [-164367832] = new[] { "Ghost Shroom", "Champignon fantôme", "Geisterpilz", "Seta fantasma", "Cogumelo Fantasma", "Fungo fantasma", "Duchowy grzyb", "Призрачный гриб" },
        [-152327780] = new[] { "Bone Reaper", "Faucheuse d’os", "Knochensense", "Guadaña de hueso", "Foice de Ossos", "Falce d'osso", "Kościana kosa", "Костяная коса" },
        [-135435342] = new[] { "Bleeding Heart", "Cœur ensanglanté", "Blutendes Herz", "Corazón sangriento", "Coração Sangrento", "Cuore sanguinante", "Krwawiące serce", "Сердцецвет" },
        [-126076280] = new[] { "Sanguine Mace", "Masse sanguine", "Blutkeule", "Maza sanguinaria", "Clava Sanguínea", "Mazza sanguigna", "Krwista maczuga", "Кровавая булава" },
        [-105026635] = new[] { "Sanguine Reaper", "Faucheuse sanguine", "Blutsense", "Guadaña sanguinaria", "Foice Sanguínea", "Falce sanguigna", "Krwista kosa", "Кровавая коса" },
        [-102830349] = new[] { "Sanguine Axes", "Haches sanguines", "Blutäxte", "Hachas sanguinarias", "Machados Sanguíneos", "Asce sanguigne", "Krwiste topory", "Кровавые топоры" },
        [-27238530] = new[] { "Sanguine Claws", "Griffes sanguines", "Blutklauen", "Garras sanguinarias", "Garras Sanguíneas", "Artigli sanguigni", "Krwawe szpony", "Кровавые когти" },
        [6711686] = new[] { "Dark Silver Reaper", "Faucheuse d’argent sombre", "Dunkelsilber-Sense", "Guadaña de plata oscura", "Foice de Prata Escura", "Falce d'argento scuro", "Kosa z ciemnego srebra", "Коса из темного серебра" },
        [82781195] = new[] { "Merciless Iron Greatsword", "Grande épée de fer impitoyable", "Gnadenloses Eisen-Großschwert", "Espadón de hierro despiadado", "Espada de Duas Mãos de Ferro Impiedosa", "Spadone di ferro spietato", "Bezlitosny żelazny miecz dwuręczny", "Безжалостный железный двуручный меч" },
        [88009216] = new[] { "Sacred Grapes", "Raisins sacrés", "Heilige Trauben", "Uvas sagradas", "Uva Sagrada", "Uva sacra", "Święte winogrona", "Священный виноград" },
        [106516056] = new[] { "Snow Flower", "Fleur des neiges", "Schneeblume", "Flor de nieve", "Flor-da-Neve", "Fiore di neve", "Śnieżny kwiat", "Подснежник" },
        [147836723] = new[] { "Sanguine Greatsword", "Grande épée sanguine", "Blut-Großschwert", "Espadón sanguíneo", "Espada de Duas Mãos Sanguínea", "Spadone sanguigno", "Sangwiniczny miecz dwuręczny", "Кровавый двуручный меч" },
        [152014105] = new[] { "Sanguine Twinblade", "Lame jumelle sanguine", "Blutzwillingsklinge", "Hojas dobles sanguinarias", "Lâmina Gêmea Sanguínea", "Lama gemella sanguigna", "Krwawe bliźniacze ostrze", "Кровавый двойной клинок" },
        [160471982] = new[] { "Shadow Mace", "Masse d’ombre", "Schattenkeule", "Maza sombría", "Clava das Sombras", "Mazza d'ombra", "Cienista maczuga", "Теневая булава" },
        [195858450] = new[] { "Sanguine Sword", "Épée sanguine", "Blutschwert", "Espada sanguinaria", "Espada Sanguínea", "Spada sanguigna", "Krwisty miecz", "Кровавый меч" },
        [198951695] = new[] { "Merciless Iron Axes", "Haches de fer impitoyables", "Gnadenlose Eisenäxte", "Hachas de hierro despiadadas", "Machados de Ferro Impiedosos", "Asce di ferro spietate", "Bezlitosne żelazne topory", "Безжалостные железные топоры" },
        [343324920] = new[] { "Merciless Copper Mace", "Masse de cuivre impitoyable", "Gnadenlose Kupferkeule", "Maza de cobre despiadada", "Clava de Cobre Impiedosa", "Mazza di rame spietata", "Bezlitosna miedziana maczuga", "Безжалостная медная булава" },
        [362941759] = new[] { "Cotton", "Coton", "Baumwolle", "Algodón", "Algodão", "Cotone", "Bawełna", "Хлопок" },
        [429323760] = new[] { "Sanguine Whip", "Fouet sanguin", "Blutpeitsche", "Látigo sanguinario", "Chicote Sanguíneo", "Frusta sanguigna", "Krwawy bicz", "Кровавая плеть" },
        [440780337] = new[] { "Corrupted Oak", "Chêne corrompu", "Verdorbene Eiche", "Roble corrupto", "Carvalho Corrompido", "Quercia corrotta", "Spaczony dąb", "Оскверненный дуб" },
        [455638025] = new[] { "Fire Blossom", "Fleur de feu", "Feuerblüte", "Flor de fuego", "Flor de Fogo", "Fiore di fuoco", "Ognisty kwiat", "Огненный цветок" },
        [506082542] = new[] { "Shadow Slashers", "Trancheuses d’ombre", "Schattenschlitzer", "Karambit sombrío", "Retalhadoras das Sombras", "Roncole d'ombra", "Cieniste ostrza", "Теневые клинки" },
        [518802008] = new[] { "Copper Axes", "Haches de cuivre", "Kupferäxte", "Hachas de cobre", "Machados de Cobre", "Asce di rame", "Miedziane topory", "Медные топоры" },
        [531984050] = new[] { "Blood Rose Seed", "Graine de rose sanguine", "Blutrosensamen", "Semilla de rosa de sangre", "Semente de Rosa Sangrenta", "Seme di rosa canina", "Nasiono krwawej róży", "Семя кровавой розы" },
        [567413754] = new[] { "Shadow Whip", "Fouet d’ombre", "Schattenpeitsche", "Látigo sombrío", "Chicote das Sombras", "Frusta d'ombra", "Bicz cienia", "Теневая плеть" },
        [601169005] = new[] { "The Fate Dancers", "Danseuses du destin", "Die Schicksalstänzer", "Acróbatas del destino", "Dançarinas do Destino", "Danzatrice del fato", "Tańczące z Przeznaczeniem", "Танцующие с судьбой" },
        [608397239] = new[] { "Cursed Wood", "Bois maudit", "Verfluchtes Holz", "Madera maldita", "Madeira Amaldiçoada", "Legno maledetto", "Przeklęte drewno", "Проклятая древесина" },
        [633666898] = new[] { "Dark Silver Slashers", "Trancheuses d’argent sombre", "Dunkelsilber-Schlitzer", "Karambit de plata oscura", "Retalhadoras de Prata Escura", "Roncole d'argento scuro", "Ostrza z ciemnego srebra", "Клинки из темного серебра" },
        [674704033] = new[] { "Dark Silver Greatsword", "Grande épée d’argent sombre", "Dunkelsilber-Großschwert", "Espadón de plata oscura", "Espada de Duas Mãos de Prata Escura", "Spadone d'argento scuro", "Miecz dwuręczny z ciemnego srebra", "Темный серебряный двуручный меч" },
        [675013523] = new[] { "Fire Blossom Seed", "Graine de fleur de feu", "Feuerblütensamen", "Semilla de flor de fuego", "Semente de Flor de Fogo", "Seme di fiori di fuoco", "Nasiono ognistego kwiatu", "Семя огненного цветка" },
        [675187526] = new[] { "Hand of Winter", "Battoir hivernal", "Pranke des Winters", "Mano del invierno", "Mão do Inverno", "Mano dell'inverno", "Namiestnik Zimy", "Длань зимы" },
        [790210443] = new[] { "Merciless Copper Spear", "Lance de cuivre impitoyable", "Gnadenloser Kupferspeer", "Lanza de cobre despiadada", "Lança de Cobre Impiedosa", "Lancia di rame spietata", "Bezlitosna miedziana włócznia", "Безжалостное медное копье" },
        [813370507] = new[] { "Hell’s Clarion", "Œillet infernal", "Höllentröte", "Clarín del infierno", "Trombeta do Inferno", "Chiarina infernale", "Trąba piekielna", "Адский рог" },
        [820408138] = new[] { "Apocalypse", "Apocalypse", "Apokalypse", "Apocalipsis", "Apocalipse", "Apocalisse", "Apokalipsa", "Апокалипсис" },
        [821410795] = new[] { "Sanguine Slashers", "Trancheuses sanguines", "Blutschlitzer", "Karambit sanguinario", "Retalhadoras Sanguíneas", "Roncole sanguigne", "Krwiste ostrza", "Кровавые клинки" },
        [858598154] = new[] { "Weeping Willow Sapling", "Jeune saule pleureur", "Trauerweidensetzling", "Retoño de sauce llorón", "Muda de Salgueiro-chorão", "Alberello di salice piangente", "Sadzonka wierzby płaczącej", "Саженец плакучей ивы" },
        [866934844] = new[] { "Merciless Iron Slashers", "Trancheuses de fer impitoyables", "Gnadenlose Eisenschlitzer", "Karambit de hierro despiadado", "Retalhadoras de Ferro Impiedosas", "Roncole di ferro spietate", "Bezlitosne żelazne ostrza", "Безжалостные железные клинки" },
        [869276797] = new[] { "Merciless Iron Greatsword", "Grande épée de fer impitoyable", "Gnadenloses Eisen-Großschwert", "Espadón de hierro despiadado", "Espada de Duas Mãos de Ferro Impiedosa", "Spadone di ferro spietato", "Bezlitosny żelazny miecz dwuręczny", "Безжалостный железный двуручный меч" },
        [926722036] = new[] { "Reinforced Bone Slashers", "Trancheuses d’os renforcées", "Verstärkte Knochenschlitzer", "Karambit de hueso reforzado", "Retalhadoras de Ossos Reforçadas", "Roncole d'osso rinforzate", "Wzmocnione kościane ostrza", "Усиленные костяные клинки" },
        [1048518929] = new[] { "Merciless Copper Reaper", "Faucheuse de cuivre impitoyable", "Gnadenlose Kupfersense", "Guadaña de cobre despiadada", "Foice de Cobre Impiedosa", "Falce di rame spietata", "Bezlitosna miedziana kosa", "Безжалостная медная коса" },
        [1065194820] = new[] { "Merciless Iron Spear", "Lance de fer impitoyable", "Gnadenloser Eisenspeer", "Lanza de hierro despiadada", "Lança de Ferro Impiedosa", "Lancia di ferro spietata", "Bezlitosna żelazna włócznia", "Безжалостное железное копье" },
        [1105981714] = new[] { "Sunflower", "Tournesol", "Sonnenblume", "Girasol", "Girassol", "Girasole", "Słonecznik", "Подсолнечник" },
        [1177597629] = new[] { "Merciless Iron Mace", "Masse de fer impitoyable", "Gnadenlose Eisenkeule", "Maza de hierro despiadada", "Clava de Ferro Impiedosa", "Mazza di ferro spietata", "Bezlitosna żelazna maczuga", "Безжалостная железная булава" },
        [1226559814] = new[] { "Apple Tree Sapling", "Jeune pommier", "Apfelbaumsetzling", "Retoño de manzano", "Muda de Macieira", "Alberello di melo", "Sadzonka jabłoni", "Саженец яблони" },
        [1227483037] = new[] { "Pine Sapling", "Jeune pin", "Kiefernsetzling", "Retoño de pino", "Pinha jovem", "Alberello di pino", "Sadzonka sosny", "Саженец сосны" },
        [1239564213] = new[] { "The Red Twins", "Les Jumelles écarlates", "Die roten Zwillinge", "Las gemelas rojas", "Gêmeos Vermelhos", "Gemelle rosse", "Czerwone Bliźniaki", "Красные близнецы" },
        [1244180446] = new[] { "Reinforced Bone Spear", "Lance d’os renforcée", "Verstärkter Knochenspeer", "Lanza de hueso reforzada", "Lança de Ossos Reforçada", "Lancia d'osso rinforzata", "Wzmocniona kościana włócznia", "Усиленное костяное копье" },
        [1259464735] = new[] { "Merciless Iron Axes", "Haches de fer impitoyables", "Gnadenlose Eisenäxte", "Hachas de hierro despiadadas", "Machados de Ferro Impiedosos", "Asce di ferro spietate", "Bezlitosne żelazne topory", "Безжалостные железные топоры" },
        [1307774440] = new[] { "Shadow Spear", "Lance d’ombre", "Schattenspeer", "Lanza sombría", "Lança das Sombras", "Lancia d'ombra", "Cienista włócznia", "Теневое копье" },
        [1322254792] = new[] { "Shadow Greatsword", "Grande épée obscure", "Schatten-Großschwert", "Espadón sombrío", "Espada de Duas Mãos Sombria", "Spadone d'ombra", "Cienisty miecz dwuręczny", "Призрачный двуручный меч" },
        [1322545846] = new[] { "Sanguine Slashers", "Trancheuses sanguines", "Blutschlitzer", "Karambit sanguinario", "Retalhadoras Sanguíneas", "Roncole sanguigne", "Krwiste ostrza", "Кровавые клинки" },
        [1370755976] = new[] { "Copper Spear", "Lance de cuivre", "Kupferspeer", "Lanza de cobre", "Lança de Cobre", "Lancia di rame", "Miedziana włócznia", "Медное копье" },
        [1393113320] = new[] { "Merciless Iron Whip", "Fouet de fer impitoyable", "Gnadenlose Eisenpeitsche", "Látigo de hierro despiadado", "Chicote de Ferro Impiedoso", "Frusta di ferro spietata", "Bezlitosny żelazny bicz", "Безжалостная железная плеть" },
        [1402953369] = new[] { "Reinforced Bone Reaper", "Faucheuse d’os renforcée", "Verstärkte Knochensense", "Guadaña de hueso reforzada", "Foice de Ossos Reforçada", "Falce d'osso rinforzata", "Wzmocniona kościana kosa", "Усиленная костяная коса" },
        [1474643910] = new[] { "Plague Brier", "Églantier pestilentiel", "Seuchendorn", "Zarza de la peste", "Espinheiro da Peste", "Rovo della peste", "Wrzosiec zarazy", "Чумной шиповник" },
        [1499160417] = new[] { "Copper Slashers", "Trancheuses de cuivre", "Kupferschlitzer", "Karambit de cobre", "Retalhadoras de Cobre", "Roncole di rame", "Miedziane ostrza", "Медные клинки" },
        [1522792650] = new[] { "Copper Reaper", "Faucheuse de cuivre", "Kupfersense", "Guadaña de cobre", "Foice de Cobre", "Falce di rame", "Miedziana kosa", "Медная коса" },
        [1552240197] = new[] { "Birch Sapling", "Jeune bouleau", "Birkensetzling", "Retoño de abedul", "Muda de Bétula", "Alberello di betulla", "Sadzonka brzozy", "Саженец березы" },
        [1570363331] = new[] { "Wings of the Fallen", "Ailes du déchu", "Flügel der Gefallenen", "Alas de los caídos", "Asas do Caído", "Ali del decaduto", "Skrzydła Upadłego", "Крылья Падшего" },
        [1588258447] = new[] { "Bone Mace", "Masse d’os", "Knochenkeule", "Maza de hueso", "Clava de Ossos", "Mazza d'osso", "Kościana maczuga", "Костяная булава" },
        [1637216050] = new[] { "Merciless Iron Sword", "Épée de fer impitoyable", "Gnadenloses Eisenschwert", "Espada de hierro despiadada", "Espada de Ferro Impiedosa", "Spada di ferro spietata", "Bezlitosny żelazny miecz", "Безжалостный железный меч" },
        [1705984031] = new[] { "Merciless Iron Whip", "Fouet de fer impitoyable", "Gnadenlose Eisenpeitsche", "Látigo de hierro despiadado", "Chicote de Ferro Impiedoso", "Frusta di ferro spietata", "Bezlitosny żelazny bicz", "Безжалостная железная плеть" },
        [1726420644] = new[] { "Blood Rose", "Rose sanguine", "Blutrose", "Rosa de sangre", "Rosa Sangrenta", "Rosa canina", "Krwawa róża", "Кровавая роза" },
        [1738392650] = new[] { "White Cherry Blossom Sapling", "Jeune cerisier blanc", "Weißer Kirschblütensetzling", "Retoño de cerezo blanco en flor", "Muda de Flor de Cerejeira Branca", "Alberello di ciliegio bianco", "Sadzonka białej kwitnącej wiśni", "Саженец белой сакуры" },
        [1748886117] = new[] { "Merciless Iron Claws", "Griffes de fer impitoyables", "Gnadenlose Eisenklauen", "Garras de hierro despiadadas", "Garras de Ferro Impiedosas", "Artigli di ferro spietati", "Bezlitosne żelazne szpony", "Безжалостные железные когти" },
        [1762839393] = new[] { "Ghost Shroom Spores", "Spores de champignon fantôme", "Geisterpilzsporen", "Esporas de seta fantasma", "Esporos de Cogumelo Fantasma", "Spore di funghi fantasma", "Zarodniki duchowego grzyba", "Споры призрачных грибов" },
        [1778128946] = new[] { "Merciless Iron Reaper", "Faucheuse de fer impitoyable", "Gnadenlose Eisensense", "Guadaña de hierro despiadada", "Foice de Ferro Impiedosa", "Falce di ferro spietata", "Bezlitosna żelazna kosa", "Безжалостная железная коса" },
        [1818351545] = new[] { "Cherry Blossom Sapling", "Jeune cerisier", "Kirschblütensetzling", "Retoño de cerezo en flor", "Muda de Flor de Cerejeira", "Alberello di ciliegio", "Sadzonka kwitnącej wiśni", "Саженец сакуры" },
        [1821405450] = new[] { "Bone", "Os", "Knochen", "Hueso", "Osso", "Osso", "Kość", "Кости" },
        [1853029976] = new[] { "Iron Spear", "Lance de fer", "Eisenspeer", "Lanza de hierro", "Lança de Ferro", "Lancia di ferro", "Żelazna włócznia", "Железное копье" },
        [1887724512] = new[] { "The General's Soul Reaper", "Faucheuse d’âmes du général", "Seelensense des Generals", "Guadaña de almas del general", "Foice de Almas do General", "Falce di anime del generale", "Kosa generała", "Коса души генерала" },
        [1915695899] = new[] { "Trippy Spores", "Spores psychédéliques", "Schrägsporen", "Esporas alucinógenas", "Esporos Alucinógenos", "Spore allucinogene", "Zarodniki halucynka", "Споры волшебных грибов" },
        [1930526079] = new[] { "Merciless Iron Slashers", "Trancheuses de fer impitoyables", "Gnadenlose Eisenschlitzer", "Karambit de hierro despiadado", "Retalhadoras de Ferro Impiedosas", "Roncole di ferro spietate", "Bezlitosne żelazne ostrza", "Безжалостные железные клинки" },
        [1985892973] = new[] { "Snow Flower Seed", "Graine de fleur des neiges", "Schneeblumensamen", "Semilla de flor de nieve", "Semente de Flor-da-Neve", "Seme di fiore di neve", "Nasiono śnieżnego kwiatu", "Семя подснежника" },
        [1994084762] = new[] { "Sanguine Mace", "Masse sanguine", "Blutkeule", "Maza sanguinaria", "Clava Sanguínea", "Mazza sanguigna", "Krwista maczuga", "Кровавая булава" },
        [1996361886] = new[] { "Aspen Sapling", "Jeune tremble", "Espensetzling", "Retoño de álamo temblón", "Muda de Álamo", "Alberello di tremulo", "Sadzonka osiki", "Саженец осины" },
        [2000981302] = new[] { "Autumn Birch Sapling", "Jeune bouleau d’automne", "Herbstbirkensetzling", "Retoño de abedul otoñal", "Muda de Bétula de outono", "Alberello di betulla autunnale", "Sadzonka jesiennej brzozy", "Саженец осенней березы" },
        [2001389164] = new[] { "Merciless Iron Spear", "Lance de fer impitoyable", "Gnadenloser Eisenspeer", "Lanza de hierro despiadada", "Lança de Ferro Impiedosa", "Lancia di ferro spietata", "Bezlitosna żelazna włócznia", "Безжалостное железное копье" },
        [2038011836] = new[] { "Bone Spear", "Lance d’os", "Knochenspeer", "Lanza de hueso", "Lança de Ossos", "Lancia d'osso", "Kościana włócznia", "Костяное копье" },
        [2100090213] = new[] { "Shadow Axes", "Haches d’ombre", "Schattenäxte", "Hachas sombrías", "Machados das Sombras", "Asce d'ombra", "Cieniste topory", "Теневые топоры" },
        [2106567892] = new[] { "The Gravecaller", "La Fossoyeuse", "Der Grabesruf", "Cavatumbas", "Chamado da Cova", "Chiamata della tomba", "Kładący do Grobu", "Могильный зов" },
    };
}
