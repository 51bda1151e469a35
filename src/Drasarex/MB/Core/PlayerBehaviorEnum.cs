namespace Drasarex.MB.Core
{
    /// <summary>
    /// Normal is zero, so it is the behaviour of an unset field.
    /// </summary>
    public enum PlayerBehaviorEnum
    {
        Normal = 0,
        Leap = 1,
        Dodging_Drag = 2, //Лежащий на массиве платформ нормальный Dodging, но через свайпы свайпы.
        Bonus = 3,
        Boss = 4,
        Dodging_Push = 5, //Управляемые чанки на Dodging'е
        Push_Bonus = 6
    }
}
