/*
 * Base for car components. Start caches the Car on the same object and its two configs, so
 * subclasses must call base.Start before using car, skeletonConfig or carConfig.
 */
using UnityEngine;

namespace Cars
{
    [RequireComponent(typeof(Car))]
    public abstract class CarMonoBehaviour : MonoBehaviour
    {
        protected Car car;
        protected CarCommonConfig skeletonConfig;
        protected CarInstanceConfig carConfig;

        protected virtual void Start()
        {
            car = GetComponent<Car>();
            skeletonConfig = car.skeletonConfig;
            carConfig = car.carConfig;
        }
    }
}
