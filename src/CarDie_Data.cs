// The last car that died, and the car that hit it.
public class CarDie_Data
{
	public CarBase deadCar;
	public CarBase hitCar;
}
