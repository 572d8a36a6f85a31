/*
 * Empty abstract base class that only subclasses can construct.
 */
using UnityEngine;

namespace Common.IAP
{
	public abstract class IAPProduct
	{
        protected IAPProduct()
        {
        }
	}
}
