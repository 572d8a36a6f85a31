/*
 * Base for one setup step that Skeleton.Prepare applies to a spawned car.
 */
using UnityEngine;

namespace Cars.Skeletons {
    public abstract class PrepareStrategy {
        public abstract void Prepare(Car car);
    }
}
