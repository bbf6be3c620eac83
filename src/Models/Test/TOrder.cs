/*
 * Serves a fixed in-memory set of seven active fruits and one order through the IOrder methods.
 * The lists live in static fields, so the first constructed instance seeds them and every later
 * instance returns the same lists. The fruits must be built before the order, because the order
 * points at the first fruit.
 */
using System.Collections.Generic;
using ProjectXEDWeb.ViewModels;
using Syncfusion.JavaScript;

namespace ProjectXEDWeb.Models.Test
{
    public class TOrder : ProjectXEDWeb.Models.Interface.IOrder
    {
        public TOrder()
        {
            // The null checks mean seeding runs once per process; a later construction leaves the
            // existing lists and their Ids untouched.
            if (_fruits == null)
            {
                _fruits = new List<ViewModels.Order.Fruit>();
                // Each fruit gets an Id from BaseViewModel.NewIdStartingWithAlpha next to its
                // fixed IDCode, A1 to A7.
                _fruits.Add(new ViewModels.Order.Fruit
                {
                    Id = BaseViewModel.NewIdStartingWithAlpha(),
                    IDCode = "A1",
                    Name = "Apple",
                    Active = true,
                    Category = "Fruit"
                });
                _fruits.Add(new ViewModels.Order.Fruit
                {
                    Id = BaseViewModel.NewIdStartingWithAlpha(),
                    IDCode = "A2",
                    Name = "Pineapple",
                    Active = true,
                    Category = "Fruit"
                });
                _fruits.Add(new ViewModels.Order.Fruit
                {
                    Id = BaseViewModel.NewIdStartingWithAlpha(),
                    IDCode = "A3",
                    Name = "Mango",
                    Active = true,
                    Category = "Fruit"
                });
                _fruits.Add(new ViewModels.Order.Fruit
                {
                    Id = BaseViewModel.NewIdStartingWithAlpha(),
                    IDCode = "A4",
                    Name = "Banana",
                    Active = true,
                    Category = "Fruit"
                });
                _fruits.Add(new ViewModels.Order.Fruit
                {
                    Id = BaseViewModel.NewIdStartingWithAlpha(),
                    IDCode = "A5",
                    Name = "Lemon",
                    Active = true,
                    Category = "Fruit"
                });
                _fruits.Add(new ViewModels.Order.Fruit
                {
                    Id = BaseViewModel.NewIdStartingWithAlpha(),
                    IDCode = "A6",
                    Name = "Grape",
                    Active = true,
                    Category = "Fruit"
                });
                _fruits.Add(new ViewModels.Order.Fruit
                {
                    Id = BaseViewModel.NewIdStartingWithAlpha(),
                    IDCode = "A7",
                    Name = "Melon",
                    Active = true,
                    Category = "Fruit"
                });
            }
            if (_orders == null)
            {
                _orders = new List<ViewModels.Order.Order>();
                // The single order refers to Apple, the first fruit, and copies its Id into
                // FruitID so both fields agree.
                _orders.Add(new ViewModels.Order.Order
                {
                    Fruit = _fruits[0],
                    FruitID = _fruits[0].Id,
                    Id = BaseViewModel.NewIdStartingWithAlpha(),
                });
            }
        }
        /// <summary>
        /// Returns the shared list itself, so changes a caller makes to it are seen by every
        /// instance.
        /// </summary>
        public IList<ViewModels.Order.Order> ProcedureTraineesAll()
        {
            return _orders;
        }

        public IList<ViewModels.Order.Fruit> Procedures()
        {
            return _fruits;
        }
        /// <summary>
        /// Static so all instances share one seed set; null marks it as not yet built.
        /// </summary>
        private static List<ViewModels.Order.Fruit> _fruits = null;
        private static List<ViewModels.Order.Order> _orders = null;
    }
}
