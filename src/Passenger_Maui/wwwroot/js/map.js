// The map of Index's map block (Leaflet) and auto location: the page's position, asked through the web view.
var tileAddress = 'https://tile.openstreetmap.org/{z}/{x}/{y}.png';
var map;

document.addEventListener('section', ({ detail }) => {
    if (detail > 1) return;
    map ??= L.map('mapid').setView([42.6977, 23.3219], 13).addLayer(L.tileLayer(tileAddress));
    map.invalidateSize();
    document.getElementById('auto_location').classList.toggle('w3-hide', !navigator.geolocation);
});

document.addEventListener('click', ({ target }) => {
    if (!target.closest('#auto_location')) return;
    const loader = document.getElementById('loader-search-location');
    loader.classList.remove('w3-hide');
    navigator.geolocation.getCurrentPosition(position => {
        map.setView([position.coords.latitude, position.coords.longitude]);
        loader.classList.add('w3-hide');
    }, () => loader.classList.add('w3-hide'));
});
