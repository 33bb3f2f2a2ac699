// Stands in for the Syncfusion Blazor SfGrid filter menu: the per-column filter box (operator and value, check-box list or the column's FilterTemplate).
using System.Globalization;
using Syncfusion.Blazor.Data;

namespace Syncfusion.Blazor.Grids
{
    public partial class SfGrid<TValue>
    {
        private static readonly string[] TextOperators = { "contains", "equal", "notequal", "startswith", "endswith" };
        private static readonly string[] ValueOperators = { "equal", "notequal", "greaterthan", "greaterthanorequal", "lessthan", "lessthanorequal" };

        private sealed class GridFilterPopup
        {
            private readonly SfGrid<TValue> grid;

            public GridFilterPopup(SfGrid<TValue> grid, GridColumn column)
            {
                this.grid = grid;
                this.Column = column;
                this.IsDate = column.Type is ColumnType.Date or ColumnType.DateTime;
                this.Predicate = this.IsDate ? new PredicateModel<DateTime?>() : new PredicateModel<string>();
                // Excel is handled like CheckBox in this stub, as a list of ticks only, while the
                // library's Excel filter also offers sorting and custom conditions.
                this.UsesCheckBoxes = column.FilterTemplate == null && grid.FilterTypeOf(column) is FilterType.CheckBox or FilterType.Excel;
                // The first operator is the default in this stub, so text columns start on
                // "contains", while the library's menu starts string columns on "startswith".
                this.Operator = this.Operators[0];

                var current = grid.FilterOf(column);
                if (current != null && !current.IsComplex)
                {
                    this.Operator = current.Operator;
                    this.Text = Convert.ToString(current.value, CultureInfo.CurrentCulture);
                }
                else if (current != null && this.IsDate && current.predicates?.Count > 0 && current.predicates[0].value is DateTime day)
                {
                    ((PredicateModel<DateTime?>)this.Predicate).Value = day;
                    this.Text = day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                }
            }

            public GridColumn Column { get; }

            public bool IsDate { get; }

            public bool UsesCheckBoxes { get; }

            /// <summary>The context handed to the column's FilterTemplate.</summary>
            public object Predicate { get; }

            public string[] Operators => this.IsDate || this.Column.Type == ColumnType.Number ? ValueOperators : TextOperators;

            public string Operator { get; set; }

            public string Text { get; set; }

            public string SearchText { get; set; }

            public List<(object Value, bool Checked)> Values { get; private set; }

            public async Task LoadValuesAsync()
            {
                var current = this.grid.FilterOf(this.Column);
                var chosen = current?.IsComplex == true ? current.predicates.Select(p => p.value).ToList() : null;
                var values = await this.grid.DistinctValuesAsync(this.Column, this.SearchText);
                this.Values = values.Select(v => (v, chosen == null || chosen.Contains(v))).ToList();
            }

            public void Tick(int index, bool ticked) => this.Values[index] = (this.Values[index].Value, ticked);

            public Task ApplyAsync()
            {
                WhereFilter filter = null;
                if (this.UsesCheckBoxes)
                {
                    if (this.Values != null && this.Values.Any(v => !v.Checked))
                    {
                        filter = new WhereFilter
                        {
                            IsComplex = true,
                            Condition = "or",
                            predicates = this.Values.Where(v => v.Checked)
                                .Select(v => new WhereFilter { Field = this.Column.Field, Operator = "equal", value = v.Value })
                                .ToList(),
                        };
                    }
                }
                else if (this.IsDate)
                {
                    var day = this.Column.FilterTemplate != null
                        ? ((PredicateModel<DateTime?>)this.Predicate).Value
                        : DateTime.TryParse(this.Text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed) ? parsed : null;
                    filter = day == null ? null : this.DateFilter(day.Value.Date, this.Column.FilterTemplate != null ? "equal" : this.Operator);
                }
                else
                {
                    var text = this.Column.FilterTemplate != null ? ((PredicateModel<string>)this.Predicate).Value : this.Text;
                    if (!string.IsNullOrEmpty(text))
                    {
                        filter = new WhereFilter { Field = this.Column.Field, Operator = this.Operator, value = text, IgnoreCase = true };
                    }
                }

                return this.grid.SetFilterAsync(this.Column, filter);
            }

            public Task ClearAsync() => this.grid.SetFilterAsync(this.Column, null);

            /// <summary>A date compared by whole days: "equal" is that day from midnight to midnight.</summary>
            private WhereFilter DateFilter(DateTime day, string @operator)
            {
                WhereFilter Condition(string op, DateTime value) => new() { Field = this.Column.Field, Operator = op, value = value };

                var predicates = @operator switch
                {
                    "equal" => new List<WhereFilter> { Condition("greaterthanorequal", day), Condition("lessthan", day.AddDays(1)) },
                    "greaterthan" => new List<WhereFilter> { Condition("greaterthanorequal", day.AddDays(1)) },
                    "lessthanorequal" => new List<WhereFilter> { Condition("lessthan", day.AddDays(1)) },
                    _ => new List<WhereFilter> { Condition(@operator, day) },
                };
                return new WhereFilter { IsComplex = true, Condition = "and", predicates = predicates };
            }
        }
    }
}
