namespace Example
{
    static partial class Scenes
    {
        static void Stage() { }
        static void Pvp() { }
        static void Inventory() { }
    }
}
