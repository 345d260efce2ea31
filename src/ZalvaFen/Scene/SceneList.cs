/*
 * Two enums give each scene and each season a fixed integer. Every ScenesList member carries an
 * explicit value, so renaming or reordering names never changes the integer behind any other
 * member. Scenes run without gaps from MainMenu at 0 to Season2Comic at 46.
 */
namespace ZalvaFen.Scene
{
    public enum ScenesList
    {
        MainMenu = 0,
        ComicSeason1 = 1,
        BicycleMatch = 2,
        ObnezoRoom = 3,
        ObnezoIndoorHouse = 4,
        ObnezoOutDoorHouse = 5,
        Depot = 6,
        SearchObject = 7,
        OrganizeBag = 8,
        SchoolIndoor = 9,
        Stadium = 10,
        BusInside = 11,
        Escape = 12,
        Dodge = 13,
        SchoolOutdoor = 14,
        Dresser = 15,
        Obnezo2Runner = 16,
        Obnezo2Plumper = 17,
        GameName = 18,
        SamePic = 19,
        MiniGameMenu = 20,
        StadiumClinic = 21,
        StadiumHallWay = 22,
        StadiumSaloon = 23,
        Suitcase = 24,
        CoolerChannel = 25,
        PowerRoom = 26,
        FuseDrawer = 27,
        Electrification = 28,
        StadiumPlayground = 29,
        Road = 30,
        ForgingOutdoor = 31,
        ForgingIndoor = 32,
        ForgingDepot = 33,
        Bridge = 34,
        SaeedHouseIndoor = 35,
        SaeedHouseOutdoor = 36,
        GardenAllay = 37,
        MasqueOutdoor = 38,
        MasqueYard = 39,
        MasqueLibrary = 40,
        BookShelf = 41,
        GroceryOutdoor = 42,
        GroceryIndoor = 43,
        GroceryDepot = 44,
        Dentist = 45,
        Season2Comic = 46
    }

    /// <summary>
    /// Seasons are numbered from zero. To get the member for a season counted from one, subtract
    /// one: season 2 becomes 1, which is Season2.
    /// </summary>
    public enum Season
    {
        Season1 = 0,
        Season2 = 1,
        Season3 = 2
        // بقیه فصل ها به ترتیب درج می شوند
    }
}
