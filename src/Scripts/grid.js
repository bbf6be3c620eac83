// A plain grid for the site's JSON endpoints, in place of Syncfusion's client grid. Rows come from a
// POST of {skip, take, sorted, where, search} answered by {result, count} or by a plain list. Edits
// are saved with a POST of {changed, added, deleted} to options.update, or one EditParams each
// ({action: "insert" | "update" | "remove", value | key}) to options.editParams.
// Columns: {field, headerText, type: "bool" | "date" | "datetime", readOnly, dataSource,
// foreignKeyField, foreignKeyValue, multiple, select: the name of a function(row, item)}.
// pageSize: rows a page (10); 0 shows every row. deletable: editable rows can be ticked for deletion.
function Grid(element, options) {
    var o = options, key = o.key || "Id", size = o.pageSize === undefined ? 10 : o.pageSize;
    var state = { page: 0, sorted: [], where: null, search: null, rows: [], count: 0 };
    var edits = { changed: {}, added: [], deleted: {} };
    var toolbar = add(element, "div", "toolbar"), table = add(element, "table", "grid"), pager = add(element, "div", "pager");
    var status = document.createElement("span");

    function add(parent, tag, className, text) {
        var node = parent.appendChild(document.createElement(tag));
        if (className) node.className = className;
        if (text !== undefined) node.textContent = text;
        return node;
    }
    function button(parent, text, action) {
        var node = add(parent, "button", null, text);
        node.type = "button";
        node.onclick = action;
        return node;
    }
    function post(url, body, done) {
        var xhr = new XMLHttpRequest();
        xhr.open("POST", url);
        xhr.setRequestHeader("Content-Type", "application/json");
        xhr.onload = function () {
            if (xhr.status == 200) done(xhr.responseText ? JSON.parse(xhr.responseText) : null);
            else status.textContent = "The server answered " + xhr.status + ".";
        };
        xhr.send(JSON.stringify(body));
    }
    // "\/Date(ms)\/" and {DateTime: "\/Date(ms)\/", ...} become "yyyy-MM-ddTHH:mm" in the server's clock time.
    function normal(value) {
        if (value && value.DateTime) value = value.DateTime;
        var date = typeof value == "string" && /^\/Date\((-?\d+)\)\/$/.exec(value);
        return date ? new Date(+date[1]).toISOString().slice(0, 16) : value;
    }
    function get(row, field) {
        return field.split(".").reduce(function (v, name) { return v == null ? v : v[name]; }, row);
    }
    function text(column, value) {
        if (column.dataSource && column.foreignKeyField) {
            var item = column.dataSource.filter(function (i) { return i[column.foreignKeyField] == value; })[0];
            return item ? item[column.foreignKeyValue] : "";
        }
        if (column.multiple) return (value || []).map(function (i) { return i[column.foreignKeyValue]; }).join(", ");
        return value == null ? "" : column.type == "date" ? String(value).slice(0, 10) : String(value).replace("T", " ");
    }
    function changed(row, column, value, item) {
        row[column.field] = value;
        // A new foreign key drops the object it names, which the server then finds again by the key.
        if (column.foreignKeyField) delete row[column.field.replace(/I[dD]$/, "")];
        if (column.select) window[column.select](row, item);
        if (edits.added.indexOf(row) < 0) edits.changed[row[key]] = row;
    }
    function editor(cell, row, column) {
        var value = row[column.field], input;
        if (column.dataSource) {
            input = add(cell, "select");
            input.multiple = !!column.multiple;
            if (!column.multiple) add(input, "option", null, "");
            column.dataSource.forEach(function (item, i) {
                var option = add(input, "option", null, item[column.foreignKeyValue]);
                option.value = i;
                option.selected = column.multiple
                    ? (value || []).some(function (v) { return v[column.foreignKeyField] == item[column.foreignKeyField]; })
                    : item[column.foreignKeyField] == value;
            });
            input.onchange = function () {
                var chosen = [].filter.call(input.options, function (op) { return op.selected && op.value !== ""; }).map(function (op) { return column.dataSource[op.value]; });
                if (column.multiple) changed(row, column, chosen);
                else changed(row, column, chosen.length ? chosen[0][column.foreignKeyField] : null, chosen[0]);
            };
            return;
        }
        input = add(cell, "input");
        if (column.type == "bool") {
            input.type = "checkbox";
            input.checked = !!value;
            input.onchange = function () { changed(row, column, input.checked); };
            return;
        }
        input.type = column.type == "date" ? "date" : column.type == "datetime" ? "datetime-local" : "text";
        input.value = value == null ? "" : column.type == "date" ? String(value).slice(0, 10) : value;
        input.onchange = function () { changed(row, column, input.value); };
    }
    function render() {
        table.innerHTML = "";
        var head = add(table, "tr");
        o.columns.forEach(function (column) {
            var sort = state.sorted[0] && state.sorted[0].name == column.field ? state.sorted[0].direction : null;
            var th = add(head, "th", "sortable", (column.headerText || column.field) + (sort == "ascending" ? " \u25b2" : sort ? " \u25bc" : ""));
            th.onclick = function () {
                state.sorted = [{ name: column.field, direction: sort == "ascending" ? "descending" : "ascending" }];
                grid.load();
            };
        });
        if (o.deletable) add(head, "th", null, "Delete");
        edits.added.concat(state.rows).forEach(function (row) {
            var tr = add(table, "tr");
            o.columns.forEach(function (column) {
                var cell = add(tr, "td");
                if (o.editable && !column.readOnly) editor(cell, row, column);
                else cell.textContent = column.type == "bool" ? (get(row, column.field) ? "Yes" : "No") : text(column, get(row, column.field));
            });
            if (o.deletable) {
                var remove = add(add(tr, "td"), "input");
                remove.type = "checkbox";
                remove.checked = !!edits.deleted[row[key]];
                remove.onchange = function () {
                    if (remove.checked) edits.deleted[row[key]] = row; else delete edits.deleted[row[key]];
                };
            }
        });
        pager.innerHTML = "";
        if (!size) return;
        var pages = Math.max(1, Math.ceil(state.count / size));
        button(pager, "\u25c0", function () { if (state.page > 0) { state.page--; grid.load(); } });
        add(pager, "span", null, " Page " + (state.page + 1) + " of " + pages + " (" + state.count + " rows) ");
        button(pager, "\u25b6", function () { if (state.page < pages - 1) { state.page++; grid.load(); } });
    }
    function values(map) {
        return Object.keys(map).map(function (k) { return map[k]; });
    }
    function save() {
        var done = function () { status.textContent = "Saved."; grid.load(); };
        if (o.update) {
            post(o.update, Object.assign({ changed: values(edits.changed), added: edits.added, deleted: values(edits.deleted) }, o.params), done);
            return;
        }
        var requests = edits.added.map(function (row) { return { action: "insert", value: row }; })
            .concat(values(edits.changed).map(function (row) { return { action: "update", value: row }; }))
            .concat(values(edits.deleted).map(function (row) { return { action: "remove", key: row[key] }; }));
        (function next() {
            if (requests.length) post(o.editParams, requests.shift(), next); else done();
        })();
    }
    function exportTo(url) {
        var form = add(document.body, "form");
        form.method = "post";
        form.action = url;
        var field = add(form, "input");
        field.type = "hidden";
        field.name = "GridModel";
        field.value = JSON.stringify({ columns: o.columns.filter(function (c) { return !c.multiple; }).map(function (c) {
            return { field: c.field, headerText: c.headerText, foreignKeyField: c.foreignKeyField, foreignKeyValue: c.foreignKeyValue };
        }) });
        form.submit();
        document.body.removeChild(form);
    }

    var grid = this;
    grid.load = function () {
        var body = Object.assign({ skip: state.page * size, take: size }, o.params);
        if (state.sorted.length) body.sorted = state.sorted;
        if (state.where) body.where = state.where;
        if (state.search) body.search = state.search;
        post(o.url, body, function (data) {
            var rows = data.result || data;
            state.rows = rows.map(function (row) {
                Object.keys(row).forEach(function (name) { row[name] = normal(row[name]); });
                return row;
            });
            state.count = data.result ? data.count : rows.length;
            edits = { changed: {}, added: [], deleted: {} };
            render();
        });
    };

    if (o.where !== false) {
        var field = add(toolbar, "select");
        o.columns.forEach(function (c) { if (!c.dataSource && !c.multiple) add(field, "option", null, c.headerText || c.field).value = c.field; });
        var value = add(toolbar, "input");
        value.placeholder = "Filter";
        button(toolbar, "Filter", function () {
            var column = o.columns.filter(function (c) { return c.field == field.value; })[0];
            state.where = value.value === "" ? null : [column.type == "bool"
                ? { field: column.field, operator: "equal", value: /^(y|yes|true)$/i.test(value.value) }
                : { field: column.field, operator: "contains", value: value.value, ignoreCase: true }];
            state.page = 0;
            grid.load();
        });
    }
    if (o.search) {
        var search = add(toolbar, "input");
        search.placeholder = "Search";
        button(toolbar, "Search", function () {
            state.search = search.value === "" ? null : [{ fields: o.search, key: search.value, operator: "contains", ignoreCase: true }];
            state.page = 0;
            grid.load();
        });
    }
    if (o.editable) {
        button(toolbar, "Add", function () { edits.added.unshift(Object.assign({}, o.defaults)); render(); });
        button(toolbar, "Save", save);
        button(toolbar, "Cancel", grid.load);
    }
    if (o.excel) button(toolbar, "Export to Excel", function () { exportTo(o.excel); });
    if (o.pdf) button(toolbar, "Export to PDF", function () { exportTo(o.pdf); });
    toolbar.appendChild(status);
    grid.load();
}
