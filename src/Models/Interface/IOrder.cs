/*
 * Declares the lookups that return the order list and the fruit list.
 */
using System.Collections.Generic;

namespace ProjectXEDWeb.Models.Interface
{
    internal interface IOrder
    {
        IList<ProjectXEDWeb.ViewModels.Order.Order> ProcedureTraineesAll();
        IList<ProjectXEDWeb.ViewModels.Order.Fruit> Procedures();
    }
}
