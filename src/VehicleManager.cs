using UnityEngine;

/// <summary>
/// The ten vehicles: police 0 to 4 and gangster 5 to 9. Lock states are kept in PlayerPrefs, so a
/// bought vehicle stays bought; the first vehicle of each mode starts unlocked.
/// </summary>
public static class VehicleManager
{
    public class Vehicle
    {
        readonly int index;
        public int Price;

        public Vehicle(int index, int price)
        {
            this.index = index;
            Price = price;
        }

        /// <summary>
        /// 1 locked, 0 unlocked.
        /// </summary>
        public int isLocked
        {
            get { return PlayerPrefs.GetInt("VehicleLocked" + index, index % 5 == 0 ? 0 : 1); }
        }
    }

    public static Vehicle[] vehicleArray = new Vehicle[]
    {
        new Vehicle(0, 0), new Vehicle(1, 500), new Vehicle(2, 1000), new Vehicle(3, 1500), new Vehicle(4, 2000),
        new Vehicle(5, 0), new Vehicle(6, 700), new Vehicle(7, 1400), new Vehicle(8, 2100), new Vehicle(9, 2800)
    };

    public static void Unlockcar(int isLocked, int index)
    {
        PlayerPrefs.SetInt("VehicleLocked" + index, isLocked);
    }
}
